/*
 * Picks the heading texture (index 0) and line sprite (index 1) for the stored league result. Each
 * of win, lose and draw maps to two names; any other result type makes the dictionary lookup in
 * Initialize throw KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueResultIssue : MonoBehaviour {
	/// <summary>
	/// 結果によって、テクスチャ名を返す
	/// </summary>
	private static readonly Dictionary<GameConfig.LeagueResultType, string[]> issueTextureName = new Dictionary<GameConfig.LeagueResultType, string[]>{
		{GameConfig.LeagueResultType.Win		, new string[] { "pvp_result_victory_txt", "08_winfude" }}, 
		{GameConfig.LeagueResultType.Lose		, new string[] { "pvp_result_defeat_txt" , "08_losefude" }},
		{GameConfig.LeagueResultType.Draw		, new string[] { "pvp_result_draw_txt"   , "08_drawfude" }},
	};

	public TextureString issueTexture; // 結果発表表記 

	public UISprite issueLine;	// ライン画像


	public void Initialize() {
		// 勝敗の取得 
		issueTexture.fileName = issueTextureName[SingleObject<ExternalData>.instance.leagueResultData.result][0];
		issueLine.spriteName = issueTextureName[SingleObject<ExternalData>.instance.leagueResultData.result][1];
	}
}
