using MVVMUtils;

using UnityEngine;

/// <summary>
/// A side's base: a unit that can talk through a message cloud (tutorials), be highlighted, and,
/// unless IsCompletelyDeath, stays on the field as ruins when it dies.
/// </summary>
public class BaseUnit : Unit
{
	public const string BaseUnitTag = "baseUnit";

	#region title=Publiс interfaces.
	#region title=Getters/Setters.
	public override IModel model
	{
		set
		{
			base.model = value;
			// Set here rather than in Awake, so BaseUnitFlySkill finds the base by tag at once.
			this.gameObject.tag = BaseUnitTag;
		}
	}

	/// <summary>
	/// Whether the base's object is removed on death (otherwise its ruins stay).
	/// </summary>
	public bool IsCompletelyDeath { get; set; }

	/// <summary>
	/// Held true while a scripted (tutorial) skill use on this side is pending.
	/// </summary>
	public bool SkillPass { get; set; }

	public bool IsTalk { get; private set; }

	public bool IsAccent { get; private set; }
	#endregion

	#region title=Methods.
	/// <summary>
	/// Shows the message in a cloud over the base (made once through the MessageCloudFactory);
	/// without a cloud factory the message goes to the log.
	/// </summary>
	public void Talk(string message)
	{
		this.IsTalk = true;
		if (this.messageCloud == null)
		{
			if (this.messageCloudFactory == null)
			{
				this.messageCloudFactory = FindObjectOfType<MessageCloudFactory>();
			}
			if (this.messageCloudFactory != null && UIRoot.list.Count > 0)
			{
				this.messageCloud = this.messageCloudFactory.CreateMessageCloud();
			}
		}
		if (this.messageCloud == null)
		{
			Debug.Log(string.Format("{0} says: {1}", this.name, message));
			return;
		}
		if (UICamera.mainCamera != null && Camera.main != null)
		{
			this.messageCloud.SetPosition((this.talkPoint != null ? this.talkPoint : this.transform).position, false);
		}
		this.messageCloud.Show(message);
	}

	public void ShutUp()
	{
		this.IsTalk = false;
		if (this.messageCloud != null)
		{
			this.messageCloud.Hide();
		}
	}

	/// <summary>
	/// Turns the highlight object (if the prefab has one) on or off.
	/// </summary>
	public void SetAccent(bool isAccent)
	{
		this.IsAccent = isAccent;
		if (this.accent != null)
		{
			this.accent.SetActive(isAccent);
		}
	}

	/// <summary>
	/// Ruins stay unless the base dies completely.
	/// </summary>
	public override void ApplayDestroy()
	{
		if (this.IsCompletelyDeath)
		{
			base.ApplayDestroy();
		}
	}
	#endregion
	#endregion

	#region title=Protected methods.
	/// <summary>
	/// A base stays where it is put (only skills move it); it still aims and fires.
	/// </summary>
	protected override void _Start()
	{
		base._Start();
		if (this.engine != null)
		{
			this.engine.IsDeactivated = true;
		}
	}
	#endregion

	#region title=Inspector fields.
	/// <summary>
	/// Makes the speech cloud; found in the scene when not set.
	/// </summary>
	public MessageCloudFactory messageCloudFactory;

	/// <summary>
	/// Where the cloud points at (the base itself when not set).
	/// </summary>
	public Transform talkPoint;

	/// <summary>
	/// Highlight shown by SetAccent(true).
	/// </summary>
	public GameObject accent;
	#endregion

	private MessageCloud messageCloud;
}
