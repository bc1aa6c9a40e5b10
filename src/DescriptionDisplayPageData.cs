/*
 * Serializable list of the transit modes a description page applies to. Create copies its
 * arguments in order, and isTransitMode scans that list by equality. Clone copies the entries into
 * a fresh list, so later adds or removes on the copy leave the source untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class DescriptionDisplayPageData
{
    public List<TransitMode> transitModeList = new List<TransitMode>();

    public DescriptionDisplayPageData() {}

    public static DescriptionDisplayPageData Create(params TransitMode[] transitMode){
        DescriptionDisplayPageData pageData = new DescriptionDisplayPageData();
        for (int i = 0; i < transitMode.Length; i++){
            pageData.transitModeList.Add(transitMode[i]);
        }
        return pageData;
    }

    /// <summary>
    /// Linear scan that stops at the first match; duplicates in the list are harmless here, and an
    /// empty list always gives false.
    /// </summary>
    public bool isTransitMode(TransitMode transitMode){
        foreach(TransitMode mode in transitModeList){
            if(mode == transitMode){
                return true;
            }
        }
        return false;
    }

    public DescriptionDisplayPageData Clone(){
        DescriptionDisplayPageData newData = new DescriptionDisplayPageData();
        foreach(TransitMode mode in transitModeList){
            newData.transitModeList.Add(mode);
        }

        return newData;
    }

}
