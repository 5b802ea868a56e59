// Stand-in for NGUI's UILabel: a widget that keeps the text set on it.
public class UILabel : UIWidget
{
    public string text = string.Empty;
}
