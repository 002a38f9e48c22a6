// Stand-in for the NGUI plug-in's UIWidget, the base of its drawn elements.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public class AnchorPoint
    {
        public float relative;
        public float absolute;

        public void Set(float inRelative, float inAbsolute)
        {
            relative = inRelative;
            absolute = inAbsolute;
        }
    }

    public Color color = Color.white;
    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();

    public int height { get; set; } = 100;

    public float alpha
    {
        get { return color.a; }
        // Only color changes here; NGUI also marks the widget for redraw.
        set { Color c = color; c.a = value; color = c; }
    }
}
