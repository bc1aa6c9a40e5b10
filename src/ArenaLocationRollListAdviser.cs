/*
 * Tracks which PvP team the location deck scroll list is centered on and stores it in ed as the
 * current team. Each Update converts the scroll view's x position into a zero-based target. When
 * that target differs from ed's current team, it calls ed.SetCurrentPvPTeam with target + 1 and
 * then the callback registered through SettingTeamNoFinished.
 */
using System;
using UnityEngine;

/// <summary>
/// アリーナロケーションリストのスクロールの挙動を管理する
/// </summary>
public class ArenaLocationRollListAdviser : RollListAdviser
{
    public float rate;

    public bool isInit;

    public float defaultWidth { get; private set; }

    public override void Awake()
    {
        base.Awake();
        defaultWidth = scrollView.localPosition.x;
        rate = ed.getPvPTeamCount / itemSize;
        max = ed.getPvPTeamCount;
    }

    private Action fihished;

    public void SettingTeamNoFinished(Action _callback)
    {
        fihished = _callback;
    }

    /// <summary>
    /// After a re-enable, the first Update only sets isInit, so the team check starts one frame
    /// later.
    /// </summary>
    void OnEnable()
    {
        isInit = false;
    }

    public void Update()
    {
        if(SingleObject<SceneManager>.isInstance)
        {
            if(SingleObject<SceneManager>.instance.isTransiting)
            {
                return;
            }
        }
        else
        {
            return;
        }

        if (springPanel.isActiveAndEnabled && isInit)
        {
            double decimalValue;
            var position = this.scrollView.localPosition;
            // The ratio is rounded to one decimal and the int cast then truncates toward zero,
            // e.g. x = -160 with itemSize 100 gives -1.6, index -1 and target 1; a positive index
            // such as 1 maps to the team count minus 1.
            decimalValue = System.Math.Round(position.x / itemSize, 1);
            var targetIndex = (int) decimalValue % max;
            target = Mathf.Abs(targetIndex <= 0 ? targetIndex : ed.getPvPTeamCount - targetIndex);
            var prevIndex = ed.getCurrentPvPTeamNo - 1;
            if (prevIndex != target)
            {
                var index = target + 1;
                ed.SetCurrentPvPTeam(index);
                // スクロール終了時に呼ぶ
                if (fihished != null)
                {
                    fihished();
                }
               
            }
        }
        else
        {
            isInit = true;
        }

    }

    /// <summary>
    /// Recomputes target the same way Update does, but returns ed's current team number minus one
    /// rather than that target.
    /// </summary>
    public int GetDeckIndex()
    {
        double decimalValue;
        var position = this.scrollView.localPosition;
        decimalValue = System.Math.Round(position.x / itemSize, 1);
        var targetIndex = (int)decimalValue % max;
        target = Mathf.Abs(targetIndex <= 0 ? targetIndex : ed.getPvPTeamCount - targetIndex);
        var prevIndex = ed.getCurrentPvPTeamNo - 1;
        return prevIndex;
    }
}
