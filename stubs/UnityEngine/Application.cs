// Stands in for UnityEngine.Application, RuntimePlatform, SystemLanguage, Resources and TextAsset.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        static readonly string[] languageCodes = {
            "af", "ar", "eu", "be", "bg", "ca", "zh", "cs", "da", "nl", "en", "et", "fo", "fi", "fr", "de", "el", "he",
            "hu", "is", "id", "it", "ja", "ko", "lv", "lt", "nb", "pl", "pt", "ro", "ru", "sh", "sk", "sl", "es", "sv", "th", "tr", "uk", "vi" };

        public static RuntimePlatform platform
        {
            // This stub returns only WindowsPlayer or LinuxPlayer, picked from the host operating
            // system, whereas Unity reports the platform the player runs on, such as Android.
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static void LoadLevel(string name)
        {
            if (name == null || !Engine.scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.pendingScene = name;
        }

        public static void OpenURL(string url)
        {
            if (EngineHost.OpenedUrl != null) EngineHost.OpenedUrl(url);
        }

        /// <summary>
        /// This only raises a flag, whereas Unity ends the player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        /// <summary>Folder of the game's assembly (Game.dll), where Resources and StreamingAssets ship.</summary>
        internal static string GameDirectory
        {
            get
            {
                Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game")
                    ?? typeof(Application).Assembly;
                return Path.GetDirectoryName(new Uri(game.CodeBase).LocalPath); // CodeBase: the original folder, also when a test runner shadow-copies
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(GameDirectory, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share"), "Game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only the LANG variable is read, so with LANG unset this gives English, whereas
                // Unity asks the operating system for its language.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.Length < 2 || lang == "C" || lang.StartsWith("C.") || lang == "POSIX") return SystemLanguage.English;
                string code = lang.Substring(0, 2).ToLowerInvariant();
                if (code == "zh") return lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                if (code == "nn" || code == "no") return SystemLanguage.Norwegian;
                if (code == "sr" || code == "hr" || code == "bs") return SystemLanguage.SerboCroatian;
                int i = Array.IndexOf(languageCodes, code);
                return i >= 0 ? (SystemLanguage)i : SystemLanguage.Unknown;
            }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] content;

        internal TextAsset(byte[] content) { this.content = content; }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

        public string text
        {
            get
            {
                bool bom = content.Length >= 3 && content[0] == 0xEF && content[1] == 0xBB && content[2] == 0xBF;
                return bom ? Encoding.UTF8.GetString(content, 3, content.Length - 3) : Encoding.UTF8.GetString(content);
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".csv", ".bytes", ".json" };

        /// <summary>
        /// Finds only objects registered in Engine.prefabs, or text files with one of
        /// textExtensions under Resources; Unity also loads other asset kinds, such as audio clips
        /// and textures.
        /// </summary>
        public static Object Load(string path)
        {
            Object prefab;
            if (Engine.prefabs.TryGetValue(path, out prefab) && prefab != null) return prefab;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(Path.Combine(Application.GameDirectory, "Resources"), path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>
        /// The load finishes before the request is returned, unlike Unity's background load.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }
    }
}
