/// <summary>
/// Decides each frame (from its unit's Update): aim at the nearest enemy, fire at it when the
/// weapon reaches it, otherwise move on.
/// </summary>
public class Brain : UpgradableModule
{
	#region title=Publiс interfaces.
	public void decide()
	{
		Unit unit = this.owner;
		if (unit == null)
		{
			return;
		}
		Unit aim = unit.aimFinder != null ? unit.aimFinder.findAim() : null;
		unit.lastAim = aim;
		if (aim != null && unit.weapon != null && unit.weapon.inRadius(aim))
		{
			if (unit.weapon.isReady)
			{
				unit.weapon.fire(aim);
			}
			return;
		}
		if (unit.engine != null)
		{
			unit.engine.move(aim);
		}
	}
	#endregion
}
