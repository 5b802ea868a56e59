/*
 * Extends the base warming update by also setting the fill of two optional UI Images to the
 * warming value, so 0.5 fills each bar halfway.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnityUIPetRailsLayout : PetRailsLayout
{
    [SerializeField]
    private Image topBar;
    [SerializeField]
    private Image bottomBar;

    public override void UpdateWarming(float warming)
    {
        base.UpdateWarming(warming);

        if (topBar) topBar.fillAmount = warming;
        if (bottomBar) bottomBar.fillAmount = warming;
    }


}
