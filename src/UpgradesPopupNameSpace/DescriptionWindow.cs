/*
 * Tooltip window for upgrade items. ShowItemDescription sets the text, moves the window vertically
 * by asd relative to the item and points its corner at the item. It shows the window and hides it
 * again after duration seconds. Target records which item opened it, so callers can tell a second
 * tap on the same item and close the window instead.
 */
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    public class DescriptionWindow : MonoBehaviour
    {
        [SerializeField]
        private Transform corner;
        [SerializeField]
        private UILabel descriptionLabel;
        [SerializeField]
        private string descriptionTmpl = "{0}: {1}";
        [SerializeField]
        private float duration = 3f;

        /// <summary>
        /// Vertical gap between the item and the window, in world units: subtracted for assistants
        /// and added for skills.
        /// </summary>
        public float asd;

        public bool IsShown { get; private set; }
        public object Target { get; private set; }

        /// <summary>
        /// Fills the text, places the window above or below the item, aims the corner at it, shows
        /// the window and restarts the auto-hide timer. With the default template, title "A" and
        /// description "B" give "A: B".
        /// </summary>
        public void ShowItemDescription(string title, string description, ItemType itemType, Vector3 itemPos, object target)
        {
            descriptionLabel.text = string.Format(descriptionTmpl, title, description);

            var newPos = transform.position;
            // Only y moves; x and z keep the window's current position.
            switch (itemType)
            {
                case ItemType.Assistant:
                    newPos = new Vector3(newPos.x, itemPos.y - asd, newPos.z);
                    break;
                case ItemType.Skill:
                    newPos = new Vector3(newPos.x, itemPos.y + asd, newPos.z);
                    break;
            }

            transform.position = newPos;

            // The corner follows the item's x so it sits under or over that item.
            var newCornerPos = new Vector3(itemPos.x, corner.position.y, corner.position.z);
            var newCornerScale = corner.transform.localScale;
            switch (itemType)
            {
                case ItemType.Assistant:
                    // A y scale of 1 or -1 mirrors the corner, so it points up at a skill above or
                    // down at an assistant below.
                    newCornerScale = new Vector3(newCornerScale.x, 1, newCornerScale.z);
                    break;
                case ItemType.Skill:
                    newCornerScale = new Vector3(newCornerScale.x, -1, newCornerScale.z);
                    break;
            }

            corner.transform.position = newCornerPos;
            corner.transform.localScale = newCornerScale;
            
            // When the window is already open, the pending hide is cancelled so the timer starts
            // again from the full duration.
            if (IsShown)
            {
                CancelInvoke("HideItemDescription");
            }
            else
            {
                gameObject.SetActive(true);
                IsShown = true;
            }

            Invoke("HideItemDescription", duration);
            // Target is replaced on every show, so only the latest item counts as its owner.
            Target = target;
        }

        public void HideItemDescription()
        {
            // Calling this while hidden does nothing; called early, it also cancels the scheduled
            // hide.
            if (IsShown)
            {
                CancelInvoke("HideItemDescription");
                IsShown = false;
                Target = null;
                gameObject.SetActive(false);
            }
        }

        public void OnBtnClick()
        {
            HideItemDescription();
        }

        public enum ItemType
        {
            Skill,
            Assistant
        }
    }
}
