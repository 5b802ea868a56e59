/*
 * Keeps a label showing the current upgrade point count. It redraws on every PointsChanged after
 * Init subscribes, and draws once in Init.
 */
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    public class UpgradePointView : MonoBehaviour
    {
        [SerializeField]
        private UILabel label;

        private UpgradePointViewModel upgradePoints;

        public void Init (UpgradePointViewModel upgradePoints)
        {
            this.upgradePoints = upgradePoints;
            upgradePoints.PointsChanged += OnPointsChangedEvent;
            UpdateLabel ();
        }

        private void OnPointsChangedEvent ()
        {
            UpdateLabel ();
        }

        private void UpdateLabel ()
        {
            label.text = upgradePoints.Points.ToString ();
        }
    }
}
