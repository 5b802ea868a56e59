using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Saved progress over a DataStorage: links every catalog entry to its UserData record and
/// reads/writes the records as XML.
/// </summary>
public class UserDataStorage
{
    private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(UserDataRoot), new[] {
        typeof(LevelUserData), typeof(PetUserData), typeof(SkillUserData2), typeof(PetSlotUserData), typeof(SkillSlotUserData2)
    });

    private readonly DataStorage dataStorage;
    private string path;

    public static UserDataStorage Instance { get; set; }

    private static string DefaultPath
    {
        get { return Path.Combine(Application.persistentDataPath, "userdata.xml"); }
    }

    /// <summary>
    /// Starts with fresh records; Load replaces them with the saved ones.
    /// </summary>
    public UserDataStorage(DataStorage dataStorage)
    {
        this.dataStorage = dataStorage;
        path = DefaultPath;
        Link(new UserDataRoot());
    }

    /// <summary>
    /// Stars earned on every level minus the points spent on skill slot power above 1.
    /// </summary>
    public int AvailableUpgradePoints
    {
        get
        {
            return dataStorage.GetData<LevelData>().Sum(level => level.LevelUD.Stars)
                - dataStorage.GetData<SkillSlotData>().Sum(slot => slot.SkillSlotUD.Power - 1);
        }
    }

    /// <summary>
    /// Reads the file at path (null: the default file); a missing file gives fresh records.
    /// </summary>
    public void Load(string path)
    {
        this.path = path ?? DefaultPath;
        var root = new UserDataRoot();
        if (File.Exists(this.path))
        {
            using (var stream = File.OpenRead(this.path))
                root = (UserDataRoot) Serializer.ReadObject(stream);
        }
        Link(root);
    }

    public void Save()
    {
        // Records are taken from the catalog, which always holds the latest linked ones.
        var root = new UserDataRoot {
            Levels = Records<LevelData>(),
            Pets = Records<PetData>(),
            Skills = Records<SkillData>(),
            PetSlots = Records<PetSlotData>(),
            SkillSlots = Records<SkillSlotData>()
        };
        foreach (PetSlotUserData slot in root.PetSlots)
            slot.PetId = slot.Pet != null ? slot.Pet.Id : null;
        foreach (SkillSlotUserData2 slot in root.SkillSlots)
            slot.SkillId = slot.Skill != null ? slot.Skill.Id : null;

        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var stream = File.Create(path))
            Serializer.WriteObject(stream, root);
    }

    private List<UserData> Records<T>() where T : Data
    {
        return dataStorage.GetData<T>().Select(data => data.UD).ToList();
    }

    /// <summary>
    /// Gives every catalog entry its saved record, matched by id, or a fresh one; unknown saved ids
    /// are dropped. Then the slots get their pet and skill back from the saved ids.
    /// </summary>
    private void Link(UserDataRoot root)
    {
        Link<LevelData>(root.Levels, () => new LevelUserData());
        Link<PetData>(root.Pets, () => new PetUserData());
        Link<SkillData>(root.Skills, () => new SkillUserData2());
        Link<PetSlotData>(root.PetSlots, () => new PetSlotUserData());
        Link<SkillSlotData>(root.SkillSlots, () => new SkillSlotUserData2 { Power = 1 });

        foreach (var slot in dataStorage.GetData<PetSlotData>())
            slot.PetSlotUD.Pet = dataStorage.GetData<PetData>(slot.PetSlotUD.PetId ?? string.Empty);
        foreach (var slot in dataStorage.GetData<SkillSlotData>())
            slot.SkillSlotUD.Skill = dataStorage.GetData<SkillData>(slot.SkillSlotUD.SkillId ?? string.Empty);
    }

    private void Link<T>(List<UserData> saved, Func<UserData> create) where T : Data
    {
        foreach (var data in dataStorage.GetData<T>())
        {
            var record = (saved != null ? saved.FirstOrDefault(ud => ud.DataId == data.Id) : null) ?? create();
            record.DataId = data.Id;
            record.Data = data;
            data.UD = record;
        }
    }
}
