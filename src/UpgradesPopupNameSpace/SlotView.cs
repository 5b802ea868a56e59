using System.Collections.Generic;
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    /// <summary>
    /// Drop target for item views: an item dropped here becomes the slot's selected element, and
    /// the label shows the selected item's name.
    /// </summary>
    public class SlotView<T> : MonoBehaviour where T : class
    {
        [SerializeField]
        private UILabel selectedLabel;

        private SlotViewModel<T> slot;
        private Dictionary<T, Transform> viewByViewModel;

        public void Init(SlotViewModel<T> slot, Dictionary<T, Transform> viewByViewModel)
        {
            this.slot = slot;
            this.viewByViewModel = viewByViewModel;

            slot.SelectedElementChanged += UpdateSelected;
            UpdateSelected();
        }

        private void OnDestroy()
        {
            if (slot != null)
                slot.SelectedElementChanged -= UpdateSelected;
        }

        /// <summary>
        /// NGUI sends it with the dropped object; a drop of anything but a known item view (or a
        /// child of one) is ignored.
        /// </summary>
        public void OnDrop(GameObject go)
        {
            if (slot == null || go == null)
                return;

            for (var tr = go.transform; tr != null; tr = tr.parent)
            {
                foreach (var pair in viewByViewModel)
                {
                    if (pair.Value == tr)
                    {
                        slot.SelectedElement = pair.Key;
                        return;
                    }
                }
            }
        }

        private void UpdateSelected()
        {
            if (selectedLabel == null)
                return;

            Transform view;
            selectedLabel.text = slot.SelectedElement != null && viewByViewModel.TryGetValue(slot.SelectedElement, out view)
                ? view.name
                : string.Empty;
        }
    }
}
