/*
 * Shows one assistant in the upgrades popup. Init stores the view model, allows dragging only for
 * unlocked items or when locked items may be taken, and mirrors the lock state on a toggle. A
 * touch release opens the shared description window for this assistant or closes it again.
 */
using System;
using UpgradesPopupNameSpace;
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    public class UnitAssistantView : MonoBehaviour
    {
        [SerializeField]
        public UIToggle _lockToggle;
        [SerializeField]
        public UIDragDropItem _dragDropItem;
        [SerializeField]
        private DescriptionWindow descWindow;

        private UnitAssistantViewModel unitVm;

        public void Init(UnitAssistantViewModel unit)
        {
            this.unitVm = unit;
            if (_dragDropItem != null)
            {
                // Locked items stay draggable only when AllowTakeLockedItems is set.
                _dragDropItem.enabled = !unit.IsLocked || AppConstants.LobbySettings.AllowTakeLockedItems;
            }

            if (_lockToggle != null)
            {
                _lockToggle.value = unit.IsLocked;
            }
        }

        public void OnTouchDown()
        {

        }

        public void OnTouchUp()
        {
            // Compares references: a second touch on the item that opened the window hides it.
            if (descWindow.Target == this)
            {
                descWindow.HideItemDescription();
            }
            else
            {
                // Locked items hide their name as "???" and show an unlock hint built from the
                // localized template and LockLevelTitle.
                var titleStr = unitVm.IsLocked ? "???" : Localization.Get(unitVm.Title);
                var descStr = unitVm.IsLocked ? String.Format(Localization.Get("popup_upgrades_item_unlocking"), unitVm.LockLevelTitle) : Localization.Get(unitVm.Description);
                descWindow.ShowItemDescription(titleStr, descStr, DescriptionWindow.ItemType.Assistant, transform.position, this);
            }
        }
    }
}
