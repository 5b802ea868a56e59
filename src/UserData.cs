/*
 * Serializable per-player records pair with catalog entries by DataId. The Data back-reference and
 * the selected pet and skill are NonSerialized, so deserialization does not restore them. A level
 * is locked while its previous level has no stars. A pet or skill is locked while its lock level
 * has no stars.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserDataRoot
{
  public List<UserData> Levels = new List<UserData>();
  public List<UserData> Pets = new List<UserData>();
  public List<UserData> Skills = new List<UserData>();
  public List<UserData> PetSlots = new List<UserData>();
  public List<UserData> SkillSlots = new List<UserData>();
}

[Serializable]
public class UserData
{
  public string DataId;
  [NonSerialized]
  public Data Data;
}

[Serializable]
public class LevelUserData : UserData
{
  public LevelData Level { get { return (LevelData) Data; } }
  public int Stars;
  public int Times;
  /// <summary>
  /// Any positive star count counts as completed, and zero or negative counts as not completed.
  /// </summary>
  public bool IsCompleted { get { return Stars > 0; } }
  /// <summary>
  /// The first level has no previous level, so it is never locked.
  /// </summary>
  public bool IsLocked { get { return Level.PrevLevel != null && !Level.PrevLevel.LevelUD.IsCompleted; } }
}

[Serializable]
public class PetSlotUserData : UserData
{
  public string PetId;
  public PetSlotData PetSlot { get { return (PetSlotData) Data; } }
  [NonSerialized]
  private PetData _pet;
  public PetData Pet { get { return _pet; } set { _pet = value; } }
}

[Serializable]
public class PetUserData : UserData
{
  public PetData Pet { get { return (PetData) Data; } }
  /// <summary>
  /// A null LockLevel means the pet is always available.
  /// </summary>
  public bool IsLocked { get { return Pet.LockLevel != null && !Pet.LockLevel.LevelUD.IsCompleted; } }
}

[Serializable]
public class SkillSlotUserData2 : UserData
{
  public SkillSlotData SkillSlot { get { return (SkillSlotData) Data; } }
  public int Power;
  public string SkillId;
  [NonSerialized]
  private SkillData _skill;
  public SkillData Skill { get { return _skill; } set { _skill = value; } }
}

[Serializable]
public class SkillUserData2 : UserData
{
  public SkillData Skill { get { return (SkillData) Data; } }
  public bool IsLocked { get { return Skill.LockLevel != null && !Skill.LockLevel.LevelUD.IsCompleted; } }
}
