/*
 * Description tag that shows a labelled checkbox. Create takes the label from the first script and
 * the start state from the second. Clicking toggles it and plays a select sound. On Destroy, a
 * checked box records the parent description id through userInfo.
 */
using UnityEngine;

public class DescriptionHiddenCheckBox : CommonDescriptionTagScript
{
    public UILabel _label;
    public UISprite _checkBox;

    private bool     checkFlag;
    private readonly string checkBoxOn  = "common_btn_check_on";
    private readonly string checkBoxOff = "common_btn_check_off";

    public override void Create(params string[] scripts) {
        base.Create(scripts);
        if (scripts != null) {
            _label.text = scripts[0];
            if (scripts.Length > 1) {
                // Only "on" in any letter case checks the box; any other value unchecks it, and
                // with a single script the flag keeps its current value.
                checkFlag = string.Equals(scripts[1], "on", System.StringComparison.OrdinalIgnoreCase);
            }
        }
        // Runs even when scripts is null, so the sprite always matches checkFlag after Create.
        SetCheckBox(checkFlag);
    }

    public override void Destroy() {
        base.Destroy();
        // An id of zero or less is never recorded, even when checked.
        if (checkFlag && parentDescription.id > 0) {
            ed.userInfo.SetPlayDescriptionNo(parentDescription.id);
        }
    }

    private void SetCheckBox(bool _check) {
        checkFlag = _check;
        // Swaps between the on and off sprite names to show the state.
        _checkBox.spriteName = (checkFlag == true) ? checkBoxOn : checkBoxOff;
    }

    private void OnClick() {
        SetCheckBox( !( checkFlag ) ); // on/off反転
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

}
