using System.Collections.Generic;

namespace Assets.scripts.inGame.units.UnitSets
{
	/// <summary>
	/// The live units of the battle, gathered from every registered unit factory.
	/// </summary>
	public interface IUnitSet
	{
		void registerUnitFactory(UnitFactoryController unitFactory);

		IEnumerable<Unit> units { get; }
	}
}
