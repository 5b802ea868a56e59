// Stand-in for NGUI's UICamera: marks the camera that draws the UI; UICamera.mainCamera gives it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> list = new List<UICamera>();

    /// <summary>
    /// The Camera of the first enabled UICamera, or null.
    /// </summary>
    public static Camera mainCamera
    {
        get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
    }

    private void OnEnable()
    {
        if (!list.Contains(this))
            list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}
