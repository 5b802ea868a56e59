/*
 * Shows a story level's saved progress on its button. At Start it reads the level name from
 * LvlModelPointer, fetches the LevelData and copies the lock state and star count onto the
 * toggles.
 */
using UnityEngine;

namespace Assets.scripts.lobby
{
    [RequireComponent(typeof(LvlModelPointer))]
    public class StoryLevelButton : MonoBehaviour
    {
        [SerializeField]
        private UIToggle lockToggle;
        [SerializeField]
        private UIToggle[] starToggles;

        void Start()
        {
            var lvlName = GetComponent<LvlModelPointer>().LvlModelName;
            var lvlModel = DataStorage.Instance.GetData<LevelData>(lvlName);
            // An unknown level name leaves every toggle as set in the scene.
            if (lvlModel == null)
                return;

            if (lockToggle != null)
            {
                lockToggle.value = lvlModel.LevelUD.IsLocked;
            }

            if (starToggles != null)
            {
                // At most three stars; toggle i is on when Stars > i, so Stars = 2 turns on
                // toggles 0 and 1 and leaves 2 off.
                for (int i = 0; i < 3; i++)
                {
                    if (starToggles.Length > i)
                        starToggles[i].value = lvlModel.LevelUD.Stars > i;
                }
            }
        }

    }
}
