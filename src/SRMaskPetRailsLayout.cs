/*
 * Shows rail warming as a rounded label and a vertically stretched bar, with both parts optional.
 */
using System;
using UnityEngine;

public class SRMaskPetRailsLayout : PetRailsLayout
{
	#region ExportFields

	[SerializeField]
	private TextMesh warmingLabel;

	[SerializeField]
	private Transform warmingBar;

	#endregion

	#region PublicMethods

	public override void UpdateWarming(float warming)
	{
		base.UpdateWarming(warming);

		if (warmingLabel != null)
		{
			// Rounded to two decimals, so 0.4567 shows as 0.46.
			warmingLabel.text = Math.Round(warming, 2).ToString();
		}

		if (warmingBar != null)
		{
			// Keeps tan below its pole at pi/2.
			warming = Mathf.Clamp(warming, 0.001f, 0.999f);
			var scale = warmingBar.localScale;
			// Height grows as tan(w·π/2). At w = 0.5 the height is 1. At the clamp limits it
			// ranges from about 0.0016 to about 636.6.
			warmingBar.localScale = new Vector3(scale.x, Mathf.Tan(warming * Mathf.PI / 2), scale.z);
		}
	}

	#endregion
}
