/*
 * Binds a skill slot's power to two progress bars. Init subscribes to PowerChangedEvent and draws
 * the bars once. The add and remove buttons only step the view model's Power, whose setter clamps
 * the value and spends or refunds points. The bars then redraw from the event.
 */
using UnityEngine;


namespace UpgradesPopupNameSpace
{
    public class SkillSlotView : SlotView<SkillViewModel>
    {
        [SerializeField]
        private UIProgressBar skillPowerBar;

        [SerializeField]
        private UIProgressBar skillStartPowerBar;
        
        private SkillSlotViewModel skillSlot;
        /// <summary>
        /// The default of 24 is replaced by the value passed to Init.
        /// </summary>
        private int maxSkillSlotPower = 24;

        public void Init (SkillSlotViewModel skillSlot, int maxSkillSlotPower, System.Collections.Generic.Dictionary<SkillViewModel, Transform> skillViewBySkillViewModel) {
            this.Init (skillSlot, skillViewBySkillViewModel);
            this.maxSkillSlotPower = maxSkillSlotPower;
            this.skillSlot = skillSlot;

            // Subscribing before the first draw keeps the bars in step with any change from here
            // on.
            skillSlot.PowerChangedEvent += OnPowerChangedEvent;

            UpdatePowerBar();
        }

        public void addSkillPower () {
            // May leave Power unchanged when no points remain or the cap is reached; then no event
            // fires and no redraw happens.
            skillSlot.Power++;
        }

        public void removeSkillPower () {
            skillSlot.Power--;
        }

        private void OnPowerChangedEvent (SkillSlotViewModel sender) {
            UpdatePowerBar();
        }

        private void UpdatePowerBar () {
            // Maps power 1..max onto 0..1: with max 24, power 1 gives 0, power 12 gives 11/23,
            // about 0.48, and power 24 gives 1. The start bar marks the saved power the same way.
            skillPowerBar.value = (float)(skillSlot.Power - 1) / (maxSkillSlotPower - 1);
            skillStartPowerBar.value = (float)(skillSlot.StartPower - 1) / (maxSkillSlotPower - 1);
        }
    }
}
