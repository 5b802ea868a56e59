/*
 * View model for one assistant slot: it keeps the slot's PetSlotData and exposes the base class's
 * selected element as SelectedAssistant.
 */
namespace UpgradesPopupNameSpace
{
    public class AssistantSlotViewModel : SlotViewModel<UnitAssistantViewModel>
    {
        private readonly PetSlotData assistantSlotModel;

        /// <summary>
        /// The selected assistant is optional, defaults to null and goes straight to the base
        /// constructor.
        /// </summary>
        public AssistantSlotViewModel(PetSlotData assistantSlotModel, UnitAssistantViewModel selectedAssistant = null)
            : base(selectedAssistant)
        {
            this.assistantSlotModel = assistantSlotModel;
        }

        public UnitAssistantViewModel SelectedAssistant
        {
            get { return SelectedElement; }
        }
    }
}
