/*
 * Serializable pair of language ids for a description's title and body text. The parameterless
 * constructor sets both to empty strings. Clone uses a member-wise copy, which gives an
 * independent object because both fields are immutable strings.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DescriptionDisplayTextData
{
    public string titleLangId;
    public string textLangId;

    public DescriptionDisplayTextData() {
        this.titleLangId = string.Empty;
        this.textLangId = string.Empty;
    }

    public DescriptionDisplayTextData(string _titleLangId, string _textLangId) {
        titleLangId = _titleLangId;
        textLangId = _textLangId;
    }

    public DescriptionDisplayTextData Clone(){
        DescriptionDisplayTextData newData = (DescriptionDisplayTextData)this.MemberwiseClone();
        return newData;
    }

}
