/*
 * Chooses the frame, background and decoration sprites of a ranking row from a frame id between 0
 * and 5.
 */
using UnityEngine;

[System.Serializable]
public class LeagueRankingFrame
{
	/// <summary>
	/// Index 0 has no rank background, so SetFrame shows the plain base background instead.
	/// </summary>
	private static readonly string[] bgSpriteName = new string[]
	{ 
        null,
		"common_info_list_inner_bg_01",
		"common_info_list_inner_bg_02",
		"common_info_list_inner_bg_03",
		"common_info_list_inner_bg_04",
		"common_info_list_inner_bg_05"
	};

	/// <summary>
	/// Only ids 3 to 5 have decorations; ids 0 to 2 hide both decoration sprites.
	/// </summary>
	private static readonly string[] decorationSpriteName = new string[]
	{ 
        null,
        null,
        null,
		"common_info_list_inner_decoration_03",
		"common_info_list_inner_decoration_04",
		"common_info_list_inner_decoration_05"
	};

    public UISprite frame;
	public UISprite baseBg;
    public UISprite rankBgLeft;
    public UISprite rankbgRight;
    public UISprite rankDecorationLeft;
	public UISprite rankDecorationRight;
    public UISprite managementSupportBg;

    /// <summary>
    /// The frame sprite name pads the id to two digits, so id 3 gives userinfo_list_frame_03. Ids
    /// above 5 index past both sprite arrays and throw.
    /// </summary>
    public void SetFrame(uint _frameId = 0)
    {
        // フレームカラー設定
        this.frame.spriteName = string.Format("userinfo_list_frame_{0:D2}", _frameId);

        // 背景設定
        if( bgSpriteName[_frameId] == null)
        {
            baseBg.enabled = true;
            rankBgLeft.enabled = rankbgRight.enabled = false;
        }
        else
        {
            baseBg.enabled = false;
            rankBgLeft.enabled = rankbgRight.enabled = true;
            rankBgLeft.spriteName = rankbgRight.spriteName = bgSpriteName[_frameId];
        }

        // 背景装飾設定
        if( decorationSpriteName[_frameId] == null)
        {
            rankDecorationLeft.enabled = rankDecorationRight.enabled = false;
        }
        else
        {
            rankDecorationLeft.enabled = rankDecorationRight.enabled = true;
            rankDecorationLeft.spriteName = rankDecorationRight.spriteName = decorationSpriteName[_frameId];
        }
    }
}
