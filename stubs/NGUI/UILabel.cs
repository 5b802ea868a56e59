// Stand-in for NGUI's UILabel: keeps the text set on it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}
