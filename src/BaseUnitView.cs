using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// View of a base: also holds the anchors where skills of each view type are placed.
/// </summary>
public class BaseUnitView : UnitView
{
	#region title=Getters/Setters.
	/// <summary>
	/// Skill view type → anchor, from the paired inspector lists.
	/// </summary>
	public Dictionary<string, Transform> SkillPossitionMap
	{
		get
		{
			if (this.skillPossitionMap == null)
			{
				this.skillPossitionMap = new Dictionary<string, Transform>();
				int count = Mathf.Min(this.skillViewTypes.Count, this.skillPositions.Count);
				for (int i = 0; i < count; ++i)
				{
					if (!string.IsNullOrEmpty(this.skillViewTypes[i]) && this.skillPositions[i] != null)
					{
						this.skillPossitionMap[this.skillViewTypes[i]] = this.skillPositions[i];
					}
				}
			}
			return this.skillPossitionMap;
		}
	}
	#endregion

	#region title=Inspector fields.
	/// <summary>
	/// Skill view types and, at the same index, their anchors.
	/// </summary>
	[Header("Skill positions")]
	public List<string> skillViewTypes = new List<string>();

	public List<Transform> skillPositions = new List<Transform>();
	#endregion

	private Dictionary<string, Transform> skillPossitionMap;
}
