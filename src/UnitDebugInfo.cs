/*
 * Debug overlay that spawns a label widget beside the unit and prints its armor, weapon cooldown
 * and cached bullet damage every frame. Start must run first and needs a parent transform that
 * carries the Unit.
 */
using System;
using UnityEngine;

public class UnitDebugInfo : MonoBehaviour
{

	private Unit unit;
	private PercentArmor armor;
	private SimpleWeapon weapon;
	private UnitDebugInfoWidget widget;

	[SerializeField]
	private UnitDebugInfoWidget widgetPrefab;

	void Start()
	{
		widget = UnitDebugInfoWidget.Instantiate(widgetPrefab);
		widget.transform.parent = this.transform.parent;
		widget.transform.localPosition = Vector3.zero;
		unit = this.transform.parent.GetComponent<Unit>();
		if (unit != null)
		{
			// These as-casts give null for other armor or weapon types, which turns off the
			// matching labels.
			armor = unit.armor as PercentArmor;
			weapon = unit.weapon as SimpleWeapon;
		}
	}

	void Update()
	{
		// Each label is written only if the widget has that many labels and the needed component
		// exists.
		if (widget.Labels.Length > 0 && armor != null)
			widget.Labels[0].text = String.Format("arm:{0}/{1}/{2}/{3}", armor.defDmg1, armor.defDmg2, armor.defDmg3, armor.defDmg4);
		if (widget.Labels.Length > 1 && weapon != null)
			widget.Labels[1].text = String.Format("wpn:{0}", weapon.cooldown);

		if (widget.Labels.Length > 2 && weapon != null && weapon.CachedBullet != null)
			widget.Labels[2].text = String.Format("blt:{0}/{1}/{2}/{3}/{4}", weapon.CachedBullet.dmg1, weapon.CachedBullet.dmg2, weapon.CachedBullet.dmg3, weapon.CachedBullet.dmg4, weapon.CachedBullet.dmg5);
	}
}
