/*
 * Displays a text cloud on the NGUI layer. Callers usually position it first, then call Show and
 * Hide. Show and Hide play one tweener forward and in reverse. Positions can be given directly in
 * UI space or as game-world points, which are mapped through both cameras.
 */
using System;
using UnityEngine;

public class MessageCloud : MonoBehaviour
{
    public UITweener _anim;
    public UILabel _label;
    public Transform _movable;

    public void SetPosition(Vector3 position, bool isUiCoordinates)
    {
        if (isUiCoordinates)
        {
            // The UI coordinate is used as is, including its z.
            _movable.position = position;
        }
        else
        {
            var uiCamera = UICamera.mainCamera;
            var mainCamera = Camera.main;
            // Both cameras are needed to convert a world point into UI space, so a missing one
            // throws instead of placing the cloud wrongly.
            if (uiCamera == null || mainCamera == null)
                throw new Exception("uiCamera == null || mainCamear == null");

            // World point to screen pixels through the game camera, then screen pixels back to
            // world space through the UI camera.
            var uiPosition = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(position));
            // Keeps the cloud's current depth so the projection does not push it in front of or
            // behind other UI.
            uiPosition.Set(uiPosition.x, uiPosition.y, _movable.position.z);
            _movable.position = uiPosition;
        }
    }

    public void Show(string message)
    {
        // The text is set before the tween starts so the first visible frame already shows it.
        _label.text = message;
        _anim.PlayForward();
    }

    public void Hide()
    {
        _anim.PlayReverse();
    }
}
