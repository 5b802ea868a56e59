/*
 * Slot view for assistant view models; all behaviour comes from SlotView.
 */
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    public class AssistantSlotView : SlotView<UnitAssistantViewModel>
    {

    }  
    
}
