/*
 * Shows one skill icon: Init sets whether it can be dragged and whether the lock toggle is on. A
 * touch release toggles the shared description window for this view. A locked skill shows "???"
 * and a localized unlock message that names its lock level. An unlocked skill shows its localized
 * title and description.
 */
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    public class SkillView : MonoBehaviour
    {
        [SerializeField]
        private UIToggle _lockToggle;

        [SerializeField]
        private UIDragDropItem _dragDropItem;

        [SerializeField]
        private DescriptionWindow descWindow;

        private SkillViewModel skillVm;

        public void Init (SkillViewModel skill)
        {
            this.skillVm = skill;

            // Both references are optional, so each is checked before use.
            if (this._dragDropItem != null)
            {
                // Dragging is allowed for unlocked skills, or for locked ones when
                // AllowTakeLockedItems is on.
                this._dragDropItem.enabled = !skill.IsLocked || AppConstants.LobbySettings.AllowTakeLockedItems;
            }

            if (this._lockToggle != null)
            {
                this._lockToggle.value = skill.IsLocked;
            }
        }

        public void OnTouchDown() {
        }

        public void OnTouchUp() {
            // A second touch on the same skill hides the window; a touch on another skill moves
            // the window to that skill.
            if (descWindow.Target == this) {
                descWindow.HideItemDescription();
            } else {
                string title = skillVm.IsLocked ? "???" : Localization.Get (skillVm.Title);

                // The unlock message is a format string with LockLevelTitle inserted, which is
                // empty when the skill has no lock level.
                string description =
                    skillVm.IsLocked
                        ? string.Format (Localization.Get ("popup_upgrades_item_unlocking"), skillVm.LockLevelTitle)
                        : Localization.Get (skillVm.Description);

                descWindow.ShowItemDescription (title, description, DescriptionWindow.ItemType.Skill, transform.position, this);
            }
        }
    }
}
