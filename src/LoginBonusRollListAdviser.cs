/*
 * Roll list adviser whose page count comes from ed.getPvPTeamCount. Awake records the scroll
 * view's starting x and sets rate and max from that count. Every OnEnable resets isInit to false,
 * and Update does nothing.
 */
using UnityEngine;

#region CLASS
public class LoginBonusRollListAdviser : RollListAdviser
{
    #region PROPATIES

    public float defaultWidth { get; private set; }

    #endregion

    #region VARIABLES
    public float rate;
    public bool isInit = false;
    #endregion

    #region FUNCTION
    public override void Awake()
    {
        base.Awake();
        defaultWidth = scrollView.localPosition.x;
		rate = ed.getPvPTeamCount / itemSize;
		max  = ed.getPvPTeamCount;
    }

    void OnEnable()
    {
        isInit = false;
    }

    public void Update()
    {
    }
    #endregion
}
#endregion
