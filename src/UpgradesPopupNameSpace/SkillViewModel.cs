/*
 * Read-only wrapper over SkillData for the views. Title and Description pass through as keys that
 * SkillView localizes. Lock state comes from the skill's SkillUD.
 */
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    public class SkillViewModel {
        private readonly SkillData skillModel;

        public SkillViewModel (SkillData skillModel) {
            this.skillModel = skillModel;
        }

        public bool IsLocked {
            get {
                return skillModel.SkillUD.IsLocked;
            }
        }

        public string LockLevelTitle {
            get {
                // Gives an empty string instead of failing when no lock level is set.
                return skillModel.LockLevel != null 
                    ? skillModel.LockLevel.Title 
                    : string.Empty;
            }
        }

        public string Title {
            get {
                return skillModel.Title;
            }
        }

        public string Description {
            get {
                return skillModel.Description;
            }
        }
    }
}
