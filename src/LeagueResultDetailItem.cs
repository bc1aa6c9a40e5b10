/*
 * Fills one title and value row; a null or empty value shows a black dash instead, with the label
 * effect removed.
 */
using UnityEngine;

public class LeagueResultDetailItem : LanguageUtil {
						
	public UILabel	titleLabel;		// タイトルラベル
	public UILabel	valueLabel;		// 値ラベル

	//------------------------------
	// 一行情報のセットアップ
	//------------------------------
	public void SetState( string title, string value ) {

		titleLabel.text = title;
		if (! string.IsNullOrEmpty (value)) {
			valueLabel.text = value;
		} else {
			valueLabel.effectStyle = UILabel.Effect.None;
			valueLabel.text = "[000000]-";
		}
	}
}
