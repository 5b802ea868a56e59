/*
 * Draws one IMGUI debug row per enabled instance with the object's name, position, scale and rect;
 * a static counter gives each instance its row when it is enabled.
 */
using System;
using UnityEngine;

namespace Assets.scripts.inGame.units.unitView
{
    public class UnityUIDebugInfo : MonoBehaviour
    {
        private static int index;
        private static float w = 600, h = 20, x = 10, y0 = 10, dy = 0;
        
        private int myIndex;

        private void OnEnable()
        {
            myIndex = index++;
        }

        private void OnDisable()
        {
            --index;
        }

        private void OnGUI()
        {
            // Row N sits at y0 + (dy + h) * N, so row 2 is drawn at 10 + 20 * 2 = 50.
            GUI.Label(new Rect(x, y0 + (dy + h) * myIndex, w, h), String.Format("name: {0} | pos: {1} | scale: {2} : rect:{3}",
                gameObject.name, transform.position, transform.localScale, GetComponent<RectTransform>().rect));
        }

    }
}
