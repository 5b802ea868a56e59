/*
 * Weapon that queues rockets per target and launches them one at a time on a fixed interval. Each
 * fire call adds one rocket for that unit and starts spawning if it is idle. Update then launches
 * one queued rocket every rocketSpawnT seconds until the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RocketSpawner : SimpleWeapon
{
	/// <summary>
	/// The number of rockets still owed to each target. A unit is removed when its count reaches
	/// zero.
	/// </summary>
	private Dictionary<Unit, int> rocketsOnUnit = new Dictionary<Unit, int>();
	private bool isSpawning = false;

	private float prevRocketRunTime;

	#region fields
	public float rocketSpawnT { get; private set; }
	protected RocketSpawnerModel rocketSpawnerModel;
	#endregion

	public override void fire(Unit target)
	{
		// Dead or missing targets are not queued.
		if (target == null || target.health <= 0)
		{
			Debug.LogWarning("target == null || target.health <= 0");
			return;
		}

		if (rocketsOnUnit.ContainsKey(target))
			rocketsOnUnit[target]++;
		else
			rocketsOnUnit.Add(target, 1);

		if (!isSpawning)
			runRocketSpawn();
	}

	void stopPrevRocketSpawn()
	{
		rocketsOnUnit.Clear();
	}

	void runRocketSpawn()
	{
		isSpawning = true;
		// Backdates the last launch by one interval so the first rocket leaves on the next Update.
		prevRocketRunTime = Time.time - rocketSpawnT;
	}

	void Update()
	{
		// When a tick arrives with an empty queue, spawning switches off, so it stops one interval
		// after the last rocket.
		if (isSpawning && Time.time >= prevRocketRunTime + rocketSpawnT)
		{
			if (rocketsOnUnit.Count > 0)
				runRocket();
			else
				isSpawning = false;
			
			prevRocketRunTime = Time.time;
		}
	}

	void runRocket()
	{
		List<Unit> units = new List<Unit>(rocketsOnUnit.Keys);
		// The unit is picked at random among the keys, not weighted by count. With {A:2, B:1}, A
		// and B are equally likely on each tick.
		Unit unit = units[CDRandom.randomValue(0, units.Count)];
		// Decrements before the comparison. A count of 1 becomes 0 and the unit is removed.
		if (0 >= --rocketsOnUnit[unit])
			rocketsOnUnit.Remove(unit);

		base.fire(unit);
	}

	public override MVVMUtils.IModel model 
	{
		set 
		{
			base.model = value;

			// Any model other than a RocketSpawnerModel makes this cast throw.
			rocketSpawnerModel = (RocketSpawnerModel)value;
			rocketSpawnT = rocketSpawnerModel.rocketSpawnT;
		}
	}
}
