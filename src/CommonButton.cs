/*
 * Wraps a button made of stacked sprites and a label. It records the starting size and hands
 * colour handling to a settings component that it links back to itself. OnClick runs the assigned
 * callback if one is set.
 */
using UnityEngine;
using System;

public class CommonButton : MonoBehaviour
{
    public UISprite baseBg;
    public UISprite pattern;
    public UISprite shadow;
    public UISprite frame;
    public UISprite lightFrame;
    public UILabel label;
    public Action callback;
    public CommonButtonSetting setting;

    public int originalWidth { get; private set; }
    public int originalHeight { get; private set; }

    public void Init()
    {
        originalWidth = baseBg.width;
        originalHeight = baseBg.height;

        //色管理はCommonButtonSettingで行う
        setting = baseBg.gameObject.GetComponent<CommonButtonSetting>();
        // A setting already on the background object is reused, and either way it is forced to the
        // orange type.
        if (setting == null) { setting = baseBg.gameObject.AddComponent<CommonButtonSetting>(); }
        setting.buttonPrefabBody = this;
        setting.buttonType = CommonButtonSetting.ButtonType.orange;
        setting.forceOverride = true;
        setting.forceOverrideLabel = true;
    }

    public void Init(GameObject parent)
    {
        Init();
        // The result includes this object; this overload skips inactive children.
        Transform[] trans = GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            tran.gameObject.layer = parent.layer;
        }
    }

    public void OnClick()
    {
        if (callback != null)
        {
            callback();
        }
    }
}
