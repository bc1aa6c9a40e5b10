/*
 * Holder that exposes its InfScrlTCharaStageList and forwards Initialize's stage list straight to
 * that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfScrlTCharaStage : MonoBehaviour {

    /** スクロールリスト */
    public InfScrlTCharaStageList scrollList;

    /// <summary>
    /// ステージリスト取得
    /// </summary>
    public InfScrlTCharaStageList infScrlTCharaStageList {
        get { return this.scrollList; }
    }

    /// <summary>
    /// リスト初期化
    /// </summary>
    /// <param name="_tokkouStage">ステージ情報</param>
    public void Initialize(List<ExternalData.TokkouStageInChara> _tokkouStage) {
        this.scrollList.Initialize(_tokkouStage);
    }
}
