/*
 * Shows one unit as an icon with a name line. SetMaterial creates the icon base under
 * unitIconParent, gives it a texture child, fills it from the unit id and writes name, second name
 * and rarity to the label. GetUIWidget then hands out that texture.
 */
using UnityEngine;

public class DescriptionEvolveMaterial : LanguageUtil
{
    public GameObject unitIconBasePrefab;		// ユニットアイコンプレハブ
    public GameObject unitIconTextruePrefab;	// ユニットアイコンプレハブ
    public Transform unitIconParent;			// ユニットアイコンの親
    public UILabel unitNameLabel;				// ユニット名

    private UnitIconBase unitIconBase;			// アイコンスクリプト

    /// <summary>
    /// アイコン生成
    /// </summary>
    /// <param name="_chara_id">ID</param>
    public void SetMaterial(uint _chara_id) {

        // アイコン生成
        unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent);

        // The texture is created as a child of the new icon and stored on it before EditUnitData
        // runs.
        unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconBase.transform);

        // ユニット情報更新
        unitIconBase.EditUnitData(_chara_id);

        // ユニット名変更
        Unit parameter = ed.GetUnit(_chara_id, GameConfig.BattleMode.Normal);
        // When no unit is found for the id, the icon is still built and the label keeps its
        // previous text.
        if( parameter != null ){
            // The [000000] prefix is an NGUI colour tag that makes the line black, followed by
            // e.g. "Name Subname ★5".
            this.unitNameLabel.text = string.Format("[000000]{0} {1} ★{2}", ed.GetLanguageData(parameter.langId), ed.GetLanguageData(parameter.langId2), parameter.rare);
        }
    }
    
    public UIWidget GetUIWidget() {
        if( this.unitIconBase == null ){
            // Null until SetMaterial has been called.
            return null;
        }
        else{
            return this.unitIconBase.iconTexture;
        }
    }
    
}
