// Stand-in for NGUI's UIWidget: the base of drawn UI elements; keeps the alpha tweens set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}
