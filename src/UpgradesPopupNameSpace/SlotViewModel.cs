/*
 * Base for slot view models: holds one selected element and raises SelectedElementChanged when it
 * changes. The hint controller waits on this event.
 */
using System;

namespace UpgradesPopupNameSpace
{
    public class SlotViewModel<T> where T : class
    {
        private T selectedElement;

        /// <summary>
        /// Setting the initial value here does not raise the event.
        /// </summary>
        public SlotViewModel (T selectedElement)
        {
            this.selectedElement = selectedElement;
        }

        public event Action SelectedElementChanged;

        public virtual T SelectedElement {
            get {
                return selectedElement;
            }
            set {
                // T is constrained to class, so this is a reference comparison; assigning the same
                // instance again does nothing.
                if (selectedElement == value) {
                    return;
                }

                selectedElement = value;

                if (SelectedElementChanged != null)
                {
                    SelectedElementChanged ();
                }
            }
        }
    }
}
