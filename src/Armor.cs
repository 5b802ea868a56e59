/// <summary>
/// A unit's armor; the plain one lets every damage through, subclasses reduce it.
/// </summary>
public class Armor : UpgradableModule
{
	#region title=Publiс interfaces.
	/// <summary>
	/// The damage that gets through.
	/// </summary>
	public virtual Bullet.Damage reduce(Bullet.Damage dmg)
	{
		return dmg;
	}
	#endregion
}
