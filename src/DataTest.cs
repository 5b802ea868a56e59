/*
 * A Unity debug button builds fresh storages, loads user data, and logs each level's stars and
 * times. It then increments both values and saves.
 */
using UnityEngine;

public class DataTest : MonoBehaviour
{
  private void OnGUI()
  {
    if (GUILayout.Button("Test it"))
    {
      var dataStorage = new DataStorage();
      var userDataStorage = new UserDataStorage(dataStorage);
      userDataStorage.Load(null);
      foreach (LevelData level in dataStorage.GetData<LevelData>())
      {
        Debug.Log(string.Format("{0}: stars:{1} times:{2}", level.Id, level.LevelUD.Stars, level.LevelUD.Times));
        level.LevelUD.Stars += 1;
        level.LevelUD.Times += 2;
      }
      userDataStorage.Save();
    }
  }
}
