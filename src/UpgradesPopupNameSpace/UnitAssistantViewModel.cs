/*
 * Read-only wrapper over PetData for the upgrades views; each property reads the model again on
 * every access.
 */
using UnityEngine;

namespace UpgradesPopupNameSpace
{
    public class UnitAssistantViewModel
    {
        private readonly PetData assistantModel;

        public UnitAssistantViewModel(PetData assistantModel)
        {
            this.assistantModel = assistantModel;
        }

        public bool IsLocked
        {
            // The lock state comes from the pet's PetUD data.
            get { return assistantModel.PetUD.IsLocked; }            
        }

        public string LockLevelTitle
        {
            // Empty when the pet has no LockLevel, so the unlock hint then has an empty level
            // title.
            get { return assistantModel.LockLevel != null ? assistantModel.LockLevel.Title : string.Empty; }
        }

        public string Title
        {
            get { return assistantModel.Title; }           
        }

        public string Description
        {
            get { return assistantModel.Description; }       
        }

       
    }
}
