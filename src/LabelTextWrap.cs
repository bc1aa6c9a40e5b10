/*
 * Keeps a UILabel's text wrapped so that no line starts with a character from lineStartForbidden.
 * Update rewraps once on the first frame, and again whenever the label's width, font size, font or
 * text differs from the values cached after the last wrap. The unwrapped text is kept in
 * _sourceText so every rewrap starts from it, not from already wrapped text.
 */
using System.Collections.Generic;
using UnityEngine;

public class LabelTextWrap : MonoBehaviour
{
    private UILabel _label;

    private int _width;

    private int _fontSize;

    private Object _font;

    private string _text = string.Empty;

    private string _sourceText;

    private System.Action _changeWrapCallback;

    private bool _forcedUpdate;

    private void Start()
    {
        _forcedUpdate = true;
        _label = GetComponent<UILabel>();
        if (!(_label == null))
        {
            _width = _label.width;
            _fontSize = _label.fontSize;
            _font = _label.ambigiousFont;
            _text = _label.text;
        }
    }

    private void Update()
    {
        if (!(_label == null) && (_forcedUpdate || _width != _label.width || _fontSize != _label.fontSize || _font != _label.ambigiousFont || _text != _label.text))
        {
            SetLabelWrap();
        }
    }

    public void SetChangeWrapCallBack(System.Action changeWrapCallback)
    {
        _changeWrapCallback = changeWrapCallback;
    }

    private void SetLabelWrap()
    {
        // If the label text differs from what this component last wrote, new text was set from
        // outside and becomes the source. Otherwise the label holds the wrapped result and the
        // saved source is reused.
        if (_sourceText == null || _label.text != _text)
        {
            _sourceText = _label.text;
        }
        _label.text = _sourceText;
        UILabelWrap(_label);
        _width = _label.width;
        _fontSize = _label.fontSize;
        _font = _label.ambigiousFont;
        // Caching the wrapped result lets the next Update tell this component's own changes apart
        // from outside ones.
        _text = _label.text;
        _forcedUpdate = false;
        if (_changeWrapCallback != null)
        {
            _changeWrapCallback();
        }
    }

    public static void UILabelWrap(UILabel uiLabel)
    {
        string lineStartForbidden = "、。）」』ぁぃぅぇぉっゃゅょゎァィゥェォッャュョヮヵヶ";
        string wrappedText = string.Empty;
        string[] sourceLines = uiLabel.text.Split('\n');
        foreach (string sourceLine in sourceLines)
        {
            // Empty source lines are kept as blank lines.
            if (sourceLine.Length < 1)
            {
                wrappedText += "\n";
                continue;
            }
            string wrappedLine;
            // Wrap breaks the line to the label's width and marks each break with a newline.
            uiLabel.Wrap(sourceLine, out wrappedLine);
            string[] wrappedLines = wrappedLine.Split('\n');
            List<string> lines = new List<string>();
            for (int j = 0; j < wrappedLines.Length; j++)
            {
                string line = wrappedLines[j];
                string firstChar = line[0].ToString();
                // When a wrapped line starts with a forbidden character, the previous line's last
                // character moves down to join it. For example, "ab" and "。c" become "a" and
                // "b。c".
                if (lines.Count > 0 && lineStartForbidden.IndexOf(firstChar) >= 0)
                {
                    // j - 1 matches lines' last entry because one line is added to lines on every
                    // pass.
                    string lastChar = lines[j - 1].Substring(lines[j - 1].Length - 1, 1);
                    lines[j - 1] = lines[j - 1].Substring(0, lines[j - 1].Length - 1);
                    line = lastChar + line;
                }
                lines.Add(line);
            }
            foreach (string item in lines)
            {
                wrappedText = wrappedText + item + "\n";
            }
        }
        // Trimming also drops blank lines at the end of the source text.
        uiLabel.text = wrappedText.TrimEnd('\n');
    }
}
