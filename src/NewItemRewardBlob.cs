using System.Collections;
using UnityEngine;
using Assets.modules.utils.TimeScale;

/// <summary>
/// Shows the pet or skill a first win unlocked, then removes itself after _showTime real seconds.
/// </summary>
public class NewItemRewardBlob : MonoBehaviour
{
    public float _showTime = 3f;

    public void Init(string itemName)
    {
        string title = Localization.Get(itemName + "_title");
        var label = GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = title;
        }
        Debug.Log("New item: " + title);

        StartCoroutine(DestroyLater());
    }

    private IEnumerator DestroyLater()
    {
        yield return StartCoroutine(this.WaitForRealSeconds(_showTime));
        Destroy(gameObject);
    }
}
