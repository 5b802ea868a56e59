/*
 * Static catalogs of levels, pets, skills and their slots are indexed by runtime type and Id when
 * a DataStorage is built. The constructor fills the type-to-id index first, then resolves each
 * level's PrevLevelId and each pet's and skill's LockLevelId into object links through GetData, so
 * indexing must come before linking. Levels link backwards through PrevLevel, and the level whose
 * previous id resolves to nothing becomes FirstLevel. The typed accessors cast UD to the matching
 * user-data subclass.
 */
using System.Collections.Generic;
using System.Linq;

public class Data
{
  public string Id { get; set; }
  public UserData UD;
}

public class LevelData : Data
{
  /// <summary>
  /// The cast yields null when UD is null and throws if UD holds a different UserData subclass.
  /// </summary>
  public LevelUserData LevelUD { get { return (LevelUserData) UD; } }
  public string PrevLevelId { get; set; }
  public string Title { get; set; }
  public LevelData PrevLevel { get; set; }
  /// <summary>
  /// Walks back from the immediate predecessor, so a level never counts as its own previous. For
  /// lvl_1_2 the chain is lvl_1_1 then lvl_0_1, so "lvl_0_1" returns true. PrevLevel links exist
  /// only after a DataStorage constructor has run.
  /// </summary>
  public bool IsPrevLevel(string levelId)
  {
    for (var level = PrevLevel; level != null; level = level.PrevLevel)
      if (string.Equals(level.Id, levelId))
        return true;
    return false;
  }
}

public class SkillSlotData : Data
{
  public SkillSlotUserData2 SkillSlotUD { get { return (SkillSlotUserData2) UD; } }
}

public class SkillData : Data
{
  public string LockLevelId;
  
  /// <summary>
  /// For healSkill these are "healSkill_title" and "healSkill_dscr".
  /// </summary>
  public string Title { get { return Id + "_title"; } }
  public string Description { get { return Id + "_dscr"; } }
  
  public LevelData LockLevel { get; set; }
  public SkillUserData2 SkillUD { get { return (SkillUserData2) UD; } }
}

public class PetSlotData : Data
{
  public PetSlotUserData PetSlotUD { get { return (PetSlotUserData) UD; } }
}

public class PetData : Data
{
  public string LockLevelId;
  
  public string Title { get { return Id + "_title"; } }
  public string Description { get { return Id + "_dscr"; } }
  
  public LevelData LockLevel { get; set; }
  public PetUserData PetUD { get { return (PetUserData) UD; } }
}

public class DataStorage
{
  /// <summary>
  /// lvl_0_1 is the only entry whose PrevLevelId matches no Id. The numbered levels form one chain
  /// up to lvl_4_1, while the pve, pvp and survival levels each follow lvl_0_1 directly.
  /// </summary>
  private static readonly List<Data> Levels = new List<Data> {
    new LevelData {Id = "lvl_0_1", PrevLevelId = string.Empty, Title = "tutorial"},
    new LevelData {Id = "lvl_1_1", PrevLevelId = "lvl_0_1", Title = "1"},
    new LevelData {Id = "lvl_1_2", PrevLevelId = "lvl_1_1", Title = "2"},
    new LevelData {Id = "lvl_1_3", PrevLevelId = "lvl_1_2", Title = "3"},
    new LevelData {Id = "lvl_1_4", PrevLevelId = "lvl_1_3", Title = "4"},
    new LevelData {Id = "lvl_1_5", PrevLevelId = "lvl_1_4", Title = "5"},
    new LevelData {Id = "lvl_1_6", PrevLevelId = "lvl_1_5", Title = "6"},
    new LevelData {Id = "lvl_2_1", PrevLevelId = "lvl_1_6", Title = "7"},
    new LevelData {Id = "lvl_2_2", PrevLevelId = "lvl_2_1", Title = "8"},
    new LevelData {Id = "lvl_2_3", PrevLevelId = "lvl_2_2", Title = "9"},
    new LevelData {Id = "lvl_2_4", PrevLevelId = "lvl_2_3", Title = "10"},
    new LevelData {Id = "lvl_2_5", PrevLevelId = "lvl_2_4", Title = "11"},
    new LevelData {Id = "lvl_2_6", PrevLevelId = "lvl_2_5", Title = "12"},
    new LevelData {Id = "lvl_3_1", PrevLevelId = "lvl_2_6", Title = "13"},
    new LevelData {Id = "lvl_3_2", PrevLevelId = "lvl_3_1", Title = "14"},
    new LevelData {Id = "lvl_3_3", PrevLevelId = "lvl_3_2", Title = "15"},
    new LevelData {Id = "lvl_3_4", PrevLevelId = "lvl_3_3", Title = "16"},
    new LevelData {Id = "lvl_3_5", PrevLevelId = "lvl_3_4", Title = "17"},
    new LevelData {Id = "lvl_3_6", PrevLevelId = "lvl_3_5", Title = "18"},
    new LevelData {Id = "lvl_4_1", PrevLevelId = "lvl_3_6", Title = "19"},
    new LevelData {Id = "lvl_pve_easy", PrevLevelId = "lvl_0_1", Title = "pve easy"},
    new LevelData {Id = "lvl_pve_medium", PrevLevelId = "lvl_0_1", Title = "pve medium"},
    new LevelData {Id = "lvl_pve_hard", PrevLevelId = "lvl_0_1", Title = "pve hard"},
    new LevelData {Id = "lvl_pvp", PrevLevelId = "lvl_0_1", Title = "pvp"},
    new LevelData {Id = "lvl_survival", PrevLevelId = "lvl_0_1", Title = "survival"},
  };

  /// <summary>
  /// A LockLevelId that matches no level Id leaves LockLevel null; corrodeArmorAssistant is such an
  /// entry.
  /// </summary>
  private static readonly List<Data> Pets = new List<Data> {
    new PetData {Id = "corrodeArmorAssistant", LockLevelId = string.Empty},
    new PetData {Id = "stanBulletAssistant", LockLevelId = "lvl_1_5"},
    new PetData {Id = "healerAssistant", LockLevelId = "lvl_2_2"},
    new PetData {Id = "resourceUpAssistant", LockLevelId = "lvl_2_5"},
    new PetData {Id = "throughtBulletAssistant", LockLevelId = "lvl_3_5"},
    new PetData {Id = "freezeAssistant", LockLevelId = "lvl_survival"},
  };
  
  private static readonly List<Data> Skills = new List<Data> {
    new SkillData {Id = "healSkill", LockLevelId = string.Empty},
    new SkillData {Id = "rocketSkill", LockLevelId = string.Empty},
    new SkillData {Id = "mineSetterSkill", LockLevelId = "lvl_1_3"},
    new SkillData {Id = "bumpAndBuffSkill", LockLevelId = "lvl_1_4"},
    new SkillData {Id = "miniEnrageSkill", LockLevelId = "lvl_2_4"},
    new SkillData {Id = "slowdownSkill", LockLevelId = "lvl_3_4"},
  };

  private static readonly List<Data> PetSlots = new List<Data> {
    new PetSlotData {Id = "slot"}
  };

  private static readonly List<Data> SkillSlots = new List<Data> {
    new SkillSlotData {Id = "slot0"},
    new SkillSlotData {Id = "slot1"},
    new SkillSlotData {Id = "slot2"}
  };

  /// <summary>
  /// Keyed by the exact type passed in, so a lookup with typeof(Data) or another base type finds
  /// nothing.
  /// </summary>
  private readonly Dictionary<System.Type, Dictionary<string, Data>> data;
 
  public static DataStorage Instance { get; set; }

  public LevelData FirstLevel { get; private set; }
  public PetSlotData PetSlot { get; private set; }

  public DataStorage()
  {
    var types = new Dictionary<System.Type, List<Data>> {
      {typeof(LevelData), Levels},
      {typeof(PetData), Pets},
      {typeof(SkillData), Skills},
      {typeof(PetSlotData), PetSlots},
      {typeof(SkillSlotData), SkillSlots},
    };
    data = new Dictionary<System.Type, Dictionary<string, Data>>();
    foreach (var pair in types)
    {
      data.Add(pair.Key, new Dictionary<string, Data>());
      // Dictionary.Add throws if two entries of one type share an Id.
      foreach (var entry in pair.Value)
        data[pair.Key].Add(entry.Id, entry);
    }
    
    // The lists are static, so every new DataStorage relinks the same shared objects.
    foreach (LevelData level in Levels)
    {
      level.PrevLevel = GetData<LevelData>(level.PrevLevelId);
      // If several levels had unresolved previous ids, the last one in list order would win.
      if (level.PrevLevel == null)
        FirstLevel = level;
    }
    foreach (PetData pet in Pets)
      pet.LockLevel = GetData<LevelData>(pet.LockLevelId);
    foreach (SkillData skill in Skills)
      skill.LockLevel = GetData<LevelData>(skill.LockLevelId);
    PetSlot = GetData<PetSlotData>().FirstOrDefault();
  }
  
  public T GetData<T>(string id) where T : Data
  {
    // The as cast gives null for a stored entry that is not a T, matching the null returned for a
    // missing type or id.
    return GetData(typeof(T), id) as T;
  }
  
  public Data GetData(System.Type t, string id)
  {
    // A missing type or id returns null instead of throwing, and this is how unmatched ids become
    // null links.
    if (!data.ContainsKey(t))
      return null;
    if (!data[t].ContainsKey(id))
      return null;
    return data[t][id];
  }
  
  public List<T> GetData<T>() where T : Data
  {
    return GetData(typeof(T)).Cast<T>().ToList();
  }

  public IEnumerable<Data> GetData(System.Type t)
  {
    if (!data.ContainsKey(t))
      return new List<Data>();
    return data[t].Values;
  }
  
  /// <summary>
  /// Returns null once the level is completed. Otherwise it returns the first pet, then the first
  /// skill, whose LockLevel is this exact object, so pets win when a level unlocks both. For an
  /// uncompleted lvl_1_5 the result is "stanBulletAssistant", and for lvl_1_3 it is
  /// "mineSetterSkill".
  /// </summary>
  public string GetLevelRewardItemId(LevelData level)
  {
    if (level.LevelUD.IsCompleted)
      return null;
    foreach (PetData pet in GetData<PetData>())
      if (pet.LockLevel == level)
        return pet.Id;
    foreach (SkillData skill in GetData<SkillData>())
      if (skill.LockLevel == level)
        return skill.Id;
    return null;
  }
}
