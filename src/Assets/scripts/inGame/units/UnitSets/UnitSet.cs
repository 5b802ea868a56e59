/*
 * Gathers each unit announced by a registered factory's created event into one list and removes it
 * when the unit raises Destroyed; reading units also drops entries that now compare equal to null
 * before returning the list itself.
 */
using System.Collections.Generic;

namespace Assets.scripts.inGame.units.UnitSets
{
	/// <summary>
	/// Keeps every unit made by the registered factories until it dies (or its object is gone).
	/// </summary>
	public class UnitSet : IUnitSet
	{
		#region title=Publiс interfaces.
		public IEnumerable<Unit> units
		{
			get
			{
				this.liveUnits.RemoveAll(unit => unit == null);
				return this.liveUnits;
			}
		}

		public void registerUnitFactory(UnitFactoryController unitFactory)
		{
			unitFactory.created += this.onUnitCreated;
		}
		#endregion

		#region title=Protected & private methods.
		private void onUnitCreated(Unit unit)
		{
			// Null and already-listed units are skipped, so a unit reported twice is neither
			// listed nor subscribed twice.
			if (unit == null || this.liveUnits.Contains(unit))
			{
				return;
			}
			this.liveUnits.Add(unit);
			unit.Destroyed += this.onUnitDestroyed;
		}

		private void onUnitDestroyed(Unit unit)
		{
			// Unsubscribing first leaves no handler attached to the dead unit.
			unit.Destroyed -= this.onUnitDestroyed;
			this.liveUnits.Remove(unit);
		}
		#endregion

		private readonly List<Unit> liveUnits = new List<Unit>();
	}
}
