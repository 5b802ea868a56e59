using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UpgradesPopupNameSpace;

/// <summary>
/// Pre-battle choice of skills, skill slot power and pet for one control panel. Built from the
/// catalog and the saved progress; going to battle writes the choice into the panel model.
/// </summary>
public class UpgradesPopup2 : BaseNGUIPopup
{
    public class PlayerControllerSettings
    {
        public ControlPanelModel ControlPanelModel { get; set; }
        /// <summary>
        /// Save the choice as the player's progress on going to battle.
        /// </summary>
        public bool IsSave { get; set; }
        /// <summary>
        /// Preselect the saved skills and pet.
        /// </summary>
        public bool IsLoad { get; set; }
    }

    /// <summary>
    /// A skill of the catalog (by id) with its tile in the popup and the model the battle gets.
    /// </summary>
    [Serializable]
    public class SkillEntry
    {
        public string id;
        public SkillView view;
        public SkillModel model;
    }

    [Serializable]
    public class PetEntry
    {
        public string id;
        public UpgradesPopupNameSpace.UnitAssistantView view;
        public UnitAssistantModel model;
    }

    public UpgradePointView _upgradePointView;
    /// <summary>
    /// One per skill slot, in slot id order ("slot0", "slot1", ...).
    /// </summary>
    public SkillSlotView[] _skillSlotViews;
    public AssistantSlotView _assistantSlotView;
    public DescriptionWindow _descriptionWindow;
    public int _maxSkillSlotPower = 24;
    public List<SkillEntry> _skills = new List<SkillEntry>();
    public List<PetEntry> _pets = new List<PetEntry>();

    private PlayerControllerSettings settings;
    private readonly Dictionary<SkillViewModel, SkillData> skillDataByViewModel = new Dictionary<SkillViewModel, SkillData>();
    private readonly Dictionary<UnitAssistantViewModel, PetData> petDataByViewModel = new Dictionary<UnitAssistantViewModel, PetData>();
    private List<SkillSlotData> skillSlotDatas;

    public UpgradePointViewModel UpgradePoints { get; private set; }
    public List<SkillSlotViewModel> SkillSlots { get; private set; }
    public AssistantSlotViewModel AssistantSlot { get; private set; }
    public bool IsInGameLoadingRequest { get; private set; }

    public void Init(PlayerControllerSettings settings)
    {
        this.settings = settings;
        var dataStorage = DataStorage.Instance;

        UpgradePoints = new UpgradePointViewModel(new UpgradePointModel {
            Points = UserDataStorage.Instance.AvailableUpgradePoints + AppConstants.LobbySettings.AdditionalUpgradesPoints
        });

        var skillViews = new Dictionary<SkillViewModel, Transform>();
        var skillVmById = new Dictionary<string, SkillViewModel>();
        foreach (var skill in dataStorage.GetData<SkillData>())
        {
            var vm = new SkillViewModel(skill);
            skillVmById.Add(skill.Id, vm);
            skillDataByViewModel.Add(vm, skill);
            var entry = _skills.Find(e => e.id == skill.Id);
            if (entry != null && entry.view != null)
            {
                entry.view.Init(vm);
                skillViews.Add(vm, entry.view.transform);
            }
        }

        var petViews = new Dictionary<UnitAssistantViewModel, Transform>();
        var petVmById = new Dictionary<string, UnitAssistantViewModel>();
        foreach (var pet in dataStorage.GetData<PetData>())
        {
            var vm = new UnitAssistantViewModel(pet);
            petVmById.Add(pet.Id, vm);
            petDataByViewModel.Add(vm, pet);
            var entry = _pets.Find(e => e.id == pet.Id);
            if (entry != null && entry.view != null)
            {
                entry.view.Init(vm);
                petViews.Add(vm, entry.view.transform);
            }
        }

        skillSlotDatas = dataStorage.GetData<SkillSlotData>().OrderBy(slot => slot.Id, StringComparer.Ordinal).ToList();
        SkillSlots = skillSlotDatas.Select(slot => new SkillSlotViewModel(slot, UpgradePoints, _maxSkillSlotPower,
            settings.IsLoad && slot.SkillSlotUD.Skill != null ? skillVmById[slot.SkillSlotUD.Skill.Id] : null)).ToList();

        var petSlot = dataStorage.PetSlot;
        AssistantSlot = new AssistantSlotViewModel(petSlot,
            settings.IsLoad && petSlot.PetSlotUD.Pet != null ? petVmById[petSlot.PetSlotUD.Pet.Id] : null);

        _upgradePointView.Init(UpgradePoints);
        for (var i = 0; i < _skillSlotViews.Length && i < SkillSlots.Count; i++)
            _skillSlotViews[i].Init(SkillSlots[i], _maxSkillSlotPower, skillViews);
        _assistantSlotView.Init(AssistantSlot, petViews);
        // The description shows only after a tap on an item.
        if (_descriptionWindow != null)
            _descriptionWindow.gameObject.SetActive(false);

        var hintController = GetComponent<UpgradePopupHintController>();
        if (hintController != null)
            hintController.TryShowHint();
    }

    /// <summary>
    /// Writes the chosen skills with their slot power and the pet into the panel model, saves them
    /// if asked, and closes toward the battle.
    /// </summary>
    public void OnPlayButton()
    {
        var cpModel = settings.ControlPanelModel;
        for (var i = 0; i < SkillSlots.Count; i++)
        {
            var skill = SkillSlots[i].SelectedSkill != null ? skillDataByViewModel[SkillSlots[i].SelectedSkill] : null;
            if (cpModel.skillSlotModels != null && i < cpModel.skillSlotModels.Count)
            {
                var entry = skill != null ? _skills.Find(e => e.id == skill.Id) : null;
                cpModel.skillSlotModels[i].skill = entry != null ? entry.model : null;
                cpModel.skillSlotModels[i].power = SkillSlots[i].Power;
            }
            if (settings.IsSave)
            {
                var slotUD = skillSlotDatas[i].SkillSlotUD;
                slotUD.Power = SkillSlots[i].Power;
                slotUD.Skill = skill;
            }
        }

        var pet = AssistantSlot.SelectedAssistant != null ? petDataByViewModel[AssistantSlot.SelectedAssistant] : null;
        var petEntry = pet != null ? _pets.Find(e => e.id == pet.Id) : null;
        cpModel.assistantUnitModel = petEntry != null ? petEntry.model : null;

        if (settings.IsSave)
        {
            DataStorage.Instance.PetSlot.PetSlotUD.Pet = pet;
            UserDataStorage.Instance.Save();
        }

        IsInGameLoadingRequest = true;
        onCloseButton();
    }

    public void OnBackButton()
    {
        onCloseButton();
    }
}
