/*
 * Wraps UpgradePointModel and raises PointsChanged when the count changes. Skill slots spend and
 * refund through it, while the point view and hint controller listen to it.
 */
using System;

namespace UpgradesPopupNameSpace
{
    public class UpgradePointViewModel
    {
        private readonly UpgradePointModel upgradePointModel;

        public UpgradePointViewModel (UpgradePointModel model)
        {
            upgradePointModel = model;
        }

        public event Action PointsChanged;

        public int Points {
            get {
                return upgradePointModel.Points;
            }
            set {
                // Skipping equal values keeps listeners from redrawing or re-checking when nothing
                // changed.
                if (value == upgradePointModel.Points) {
                    return;
                }

                // There is no range check here; the slot's Power setter is what keeps spending
                // within the available points.
                upgradePointModel.Points = value;

                OnPoitsChanged ();
            }
        }

        private void OnPoitsChanged ()
        {
            if (PointsChanged != null) {
                PointsChanged ();
            }
        }
    }
}
