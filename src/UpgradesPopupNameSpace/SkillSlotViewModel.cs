/*
 * Holds a skill slot's editable power and its selected skill. Power starts at the saved StartPower
 * and can move only between that value and what the shared upgrade points allow. Every step is
 * charged to or refunded from UpgradePointViewModel, and the setter then raises PowerChangedEvent.
 */
using UnityEngine;
using System;

namespace UpgradesPopupNameSpace
{
    public class SkillSlotViewModel : SlotViewModel<SkillViewModel>
    {
        private int power;
        private readonly UpgradePointViewModel upgradePoints;
        private readonly SkillSlotData skillSlotModel;
        private readonly int maxSkillSlotPower;

        public SkillSlotViewModel (SkillSlotData skillSlotModel, UpgradePointViewModel ugradePoints, int maxSkillSlotPower, SkillViewModel selectedSkill = null) : base (selectedSkill) {
            // skillSlotModel must be assigned before power, because StartPower reads through it.
            this.skillSlotModel = skillSlotModel;
            this.upgradePoints = ugradePoints;
            this.power = StartPower;
            this.maxSkillSlotPower = maxSkillSlotPower;
        }

        public event Action<SkillSlotViewModel> PowerChangedEvent;

        public int StartPower {
            get {
                // Read from the model on each access, not cached.
                return skillSlotModel.SkillSlotUD.Power;
            }
        }

        public int Power {
            get {
                return power;
            }
            set {
                // The lower bound is the saved power. The upper bound is what the remaining points
                // allow, capped by maxSkillSlotPower. With power 3, 2 points and a cap of 10, the
                // range is StartPower to 5.
                value = Mathf.Clamp (value, StartPower, Math.Min (power + upgradePoints.Points, maxSkillSlotPower));

                if (value == power) {
                    return;
                }

                // Raising power spends points and lowering it refunds them. With power 3 and 2
                // points, setting 7 clamps to 5, so Points becomes 0. PointsChanged fires here,
                // before power is updated, so its listeners still see the old Power.
                upgradePoints.Points -= value - power;
                power = value;

                if (PowerChangedEvent != null) {
                    PowerChangedEvent (this);
                }
            }
        }

        public SkillViewModel SelectedSkill {
            get {
                // Read-only alias for the selected element; selection is changed through
                // SelectedElement.
                return SelectedElement;
            }
        }
    }
}
