// Stand-in for the NGUI plug-in's UILabel: text whose printed size is counted from its characters.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    private static readonly Regex _ColorTag = new Regex(@"\[([0-9A-Fa-f]{6}|-)\]");

    public int fontSize = 20;

    public string text { get; set; } = "";

    // Each character is half the font size wide; each line is one font size high. Colour tags print nothing.
    public Vector2 printedSize
    {
        get
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector2.zero;
            }
            string[] lines = _ColorTag.Replace(text, "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = System.Math.Max(longest, line.Length);
            }
            return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
        }
    }
}
