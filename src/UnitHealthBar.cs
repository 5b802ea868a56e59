/*
 * Base health display. It stores current and starting health and forwards changes to onSetHealth
 * for subclasses to draw.
 */
using UnityEngine;

public class UnitHealthBar : MonoBehaviour {
    #region fields
    private int _currentHealth;
    protected int _startHealth;
    #endregion

    #region properties
    public int unitHealth
    {
        get { return _currentHealth; }
        set
        {
            // Assigning the same value does not redraw.
            if (value == _currentHealth)
                return;

            // The previous value is captured before overwriting so subclasses can compare.
            int prevHealth = _currentHealth;
            _currentHealth = value;

            onSetHealth(_currentHealth, prevHealth);
        }
    }
    #endregion

    public void setStartHealth(int startHealth)
    {
        _startHealth = startHealth;
        // Redraws with the start value and no previous value, but leaves _currentHealth unchanged.
        onSetHealth(_startHealth);
    }

    protected virtual void onSetHealth(int currentHealth, int? prevHealth = null)
    {
    }
}
