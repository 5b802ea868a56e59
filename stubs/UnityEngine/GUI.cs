// Stands in for UnityEngine.GUI and GUILayout (immediate-mode GUI): drawn texts go to EngineHost.GUITexts; host/ clicks buttons by text.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { EngineHost.GUITexts.Add(text); }
    }

    public static class GUILayout
    {
        public static bool Button(string text)
        {
            EngineHost.GUITexts.Add(text);
            return EngineHost.TakeClick(text);
        }
    }
}
