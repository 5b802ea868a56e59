// The host's part: the "UpgradesPopup" prefab (what Unity would load from Resources): points, three
// skill slots with power buttons and bars, the pet slot, a tile per skill and pet of the catalog
// (each with the model the battle gets), the description window and the first-time hints.
using System.Collections.Generic;
using UnityEngine;
using UpgradesPopupNameSpace;

namespace Host
{
    public static class UpgradesPopup
    {
        public static GameObject Build()
        {
            var popup = Popups.Root<UpgradesPopup2>(Popups.Upgrades, "Upgrades");
            var go = popup.gameObject;
            Kit.Button(go, "PlayBtn", popup, "OnPlayButton");
            Kit.Button(go, "UpgradesBackBtn", popup, "OnBackButton");

            var points = Kit.Add<UpgradePointView>(Kit.Go("Points", go));
            Kit.Set(points, "label", Kit.Label(points.gameObject, "Value", "0"));
            popup._upgradePointView = points;

            var description = Kit.Add<DescriptionWindow>(Kit.Go("Description", go));
            Kit.Set(description, "corner", Kit.Go("Corner", description.gameObject).transform);
            Kit.Set(description, "descriptionLabel", Kit.Label(description.gameObject, "Text", ""));
            Kit.Set(description, "asd", 0.3f);
            Kit.Button(description.gameObject, "DescriptionBtn", description, "OnBtnClick");
            popup._descriptionWindow = description;

            var slots = Kit.Go("SkillSlots", go);
            popup._skillSlotViews = new SkillSlotView[3];
            for (var i = 0; i < 3; i++)
                popup._skillSlotViews[i] = SkillSlot(slots, i);
            popup._assistantSlotView = Kit.Add<AssistantSlotView>(Kit.Go("PetSlot", go));
            Kit.Set(popup._assistantSlotView, "selectedLabel", Kit.Label(popup._assistantSlotView.gameObject, "Selected", ""));
            popup._maxSkillSlotPower = 10;

            var skills = Kit.Go("Skills", go);
            foreach (var id in Catalog.SkillIds)
            {
                var tile = Kit.Add<SkillView>(Kit.Go("Skill_" + id, skills));
                Tile(tile, description);
                popup._skills.Add(new UpgradesPopup2.SkillEntry { id = id, view = tile, model = Catalog.Skill(id) });
            }
            var pets = Kit.Go("Pets", go);
            foreach (var id in Catalog.PetIds)
            {
                var tile = Kit.Add<UpgradesPopupNameSpace.UnitAssistantView>(Kit.Go("Pet_" + id, pets));
                Tile(tile, description);
                popup._pets.Add(new UpgradesPopup2.PetEntry { id = id, view = tile, model = Catalog.Pet(id) });
            }

            Hints(popup);
            return go;
        }

        /// <summary>Power bars (current and bought-before) with + and − buttons; items are dropped on the slot.</summary>
        private static SkillSlotView SkillSlot(GameObject parent, int i)
        {
            var slot = Kit.Add<SkillSlotView>(Kit.Go("Slot" + i, parent));
            Kit.Set(slot, "selectedLabel", Kit.Label(slot.gameObject, "Selected", ""));
            Kit.Set(slot, "skillPowerBar", Kit.Bar(slot.gameObject, "Power"));
            Kit.Set(slot, "skillStartPowerBar", Kit.Bar(slot.gameObject, "StartPower"));
            Kit.Button(slot.gameObject, "Plus" + i, slot, "addSkillPower");
            Kit.Button(slot.gameObject, "Minus" + i, slot, "removeSkillPower");
            return slot;
        }

        /// <summary>
        /// An item tile: lock toggle, drag-and-drop, and a tap (press, then click) that shows its description.
        /// </summary>
        private static void Tile(MonoBehaviour tile, DescriptionWindow description)
        {
            Kit.Set(tile, "_lockToggle", Kit.Toggle(tile.gameObject, "Lock"));
            Kit.Set(tile, "_dragDropItem", Kit.Add<UIDragDropItem>(tile.gameObject));
            Kit.Set(tile, "descWindow", description);
            var trigger = Kit.Add<UIEventTrigger>(tile.gameObject);
            trigger.onPress.Add(new EventDelegate(tile, "OnTouchDown"));
            trigger.onClick.Add(new EventDelegate(tile, "OnTouchUp"));
        }

        /// <summary>First-time walkthrough: spend points, fill slot 1, fill slot 2, pick a pet, play.</summary>
        private static void Hints(UpgradesPopup2 popup)
        {
            var hints = Kit.Add<UpgradePopupHintController>(popup.gameObject);
            Kit.Set(hints, "blackoutAnim", Kit.Blackout(popup.gameObject));
            var texts = new[] { "Spend your upgrade points with +", "Drag a skill to the first slot", "Drag a skill to the second slot",
                "Drag a pet to its slot", "Now go to battle!" };
            for (var i = 0; i < texts.Length; i++)
                Kit.Set(hints, "hint" + (i + 1), Kit.Hint(popup.gameObject, "Hint" + (i + 1), texts[i]));
        }
    }
}
