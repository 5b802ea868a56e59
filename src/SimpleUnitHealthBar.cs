/*
 * Health bar that shows the number as text and scales a bar's x by the fraction of starting health
 * left.
 */
using UnityEngine;

public class SimpleUnitHealthBar : UnitHealthBar
{
    #region exportFields
    public TextMesh healthCounter;
    public Transform healthBar;
    #endregion

    protected override void onSetHealth(int currentHealth, int? prevHealth = null)
    {
        base.onSetHealth(currentHealth, prevHealth);
        if (healthCounter != null)
            healthCounter.text = currentHealth.ToString();

        // Skipped while start health is zero, to avoid dividing by zero.
        if (healthBar != null && _startHealth != 0)
        {
            // Lerp clamps the fraction to 0..1. For example, 30 of 120 gives 0.25. Overheal stays
            // at 1 and negative health stays at 0.
            healthBar.localScale = new Vector3(Mathf.Lerp(0, 1, ((float)currentHealth / _startHealth)), healthBar.localScale.y, healthBar.localScale.z);
        }
    }
}
