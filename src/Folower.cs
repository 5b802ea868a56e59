using UnityEngine;

/// <summary>
/// Keeps this object on a target: a UI target is copied in place; a world target is mapped from
/// the world camera through the screen to the UI camera.
/// </summary>
public class Folower : MonoBehaviour
{
    private Transform target;
    private Camera uiCamera;
    private Camera worldCamera;

    public void Folow(Transform target)
    {
        Folow(target, null, null);
    }

    public void Folow(Transform target, Camera uiCamera, Camera worldCamera)
    {
        this.target = target;
        this.uiCamera = uiCamera;
        this.worldCamera = worldCamera;
        Update();
    }

    public void StopFolowing()
    {
        target = null;
    }

    private void Update()
    {
        if (target == null)
            return;

        if (uiCamera == null || worldCamera == null)
        {
            transform.position = target.position;
            return;
        }

        Vector3 screenPos = worldCamera.WorldToScreenPoint(target.position);
        Vector3 uiPos = uiCamera.ScreenToWorldPoint(screenPos);
        uiPos.z = transform.position.z;
        transform.position = uiPos;
    }
}
