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

    /// <summary>
    /// _forcedUpdate makes the first Update wrap once even though the cached values already match.
    /// </summary>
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
        // The text is re-wrapped when width, size, font or text change, including the text this
        // class writes itself. That write updates the cache, so it does not loop.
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
        if (_sourceText == null || _label.text != _text)
        {
            _sourceText = _label.text;
        }
        _label.text = _sourceText;
        UILabelWrap(_label);
        _width = _label.width;
        _fontSize = _label.fontSize;
        _font = _label.ambigiousFont;
        _text = _label.text;
        _forcedUpdate = false;
        if (_changeWrapCallback != null)
        {
            _changeWrapCallback();
        }
    }

    /// <summary>
    /// Wraps each line, then stops a small kana or closing punctuation from starting a line by
    /// moving the last character of the previous line down. For example, "ABC" / "、D" becomes "AB"
    /// / "C、D". Empty lines are kept as line breaks.
    /// </summary>
    public static void UILabelWrap(UILabel uiLabel)
    {
        string text = "、。）」』ぁぃぅぇぉっゃゅょゎァィゥェォッャュョヮヵヶ";
        string text2 = string.Empty;
        string[] array = uiLabel.text.Split('\n');
        foreach (string text3 in array)
        {
            if (text3.Length < 1)
            {
                text2 += "\n";
                continue;
            }
            string input;
            uiLabel.Wrap(text3, out input);
            string[] array2 = input.Split('\n');
            List<string> list = new List<string>();
            for (int j = 0; j < array2.Length; j++)
            {
                string text4 = array2[j];
                // Reads index 0, so it relies on Wrap never producing an empty line segment.
                string b = text4[0].ToString();
                if (list.Count > 0 && text.IndexOf(b) >= 0)
                {
                    // j - 1 matches list's last entry because one line is added to list on every
                    // pass.
                    string str = list[j - 1].Substring(list[j - 1].Length - 1, 1);
                    list[j - 1] = list[j - 1].Substring(0, list[j - 1].Length - 1);
                    text4 = str + text4;
                }
                list.Add(text4);
            }
            foreach (string item in list)
            {
                text2 = text2 + item + "\n";
            }
        }
        uiLabel.text = text2.TrimEnd('\n');
    }
}
