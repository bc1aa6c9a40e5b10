/*
 * Description tag that shows a grid of unit icons, one per script value read as a unit id. Create
 * builds the icons, repositions the grid and sizes the widget and box collider to the grid's full
 * rows. Destroy removes the icons again.
 */
using System.Collections.Generic;
using UnityEngine;

public class DescriptionUnitIconGrid : CommonDescriptionTagScript
{
	public GameObject unitIconBasePrefab;			// ユニットアイコンプレハブ
    public GameObject unitIconTextruePrefab;		// ユニットアイコンプレハブ
	public Transform unitIconParent;				// ユニットアイコンの親

    protected List<UnitIconBase> unitIconBases = new List<UnitIconBase>();

	public override void Create(params string[] scripts) {
        base.Create(scripts);
        if (scripts != null) {
            foreach(string value in scripts){
                UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent);
                unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>( unitIconTextruePrefab, unitIconBase.transform );
                // uint.Parse throws on a value that is not a plain unsigned number.
                unitIconBase.EditUnitData (uint.Parse(value));
                unitIconBases.Add( unitIconBase );
            }
            
            UIGrid grid = unitIconParent.GetComponent<UIGrid>();
            grid.Reposition();
            // Ceiling division for the row count. Example: 7 icons with maxPerLine 5 give 7/5 = 1,
            // plus 1 for the remainder 2, so 2 rows.
            int lineCount = scripts.Length / grid.maxPerLine;
            lineCount += (scripts.Length % grid.maxPerLine <= 0) ? 0 : 1;
            // Width always spans a full row of maxPerLine cells, even when fewer icons are shown.
            _widget.width = (int)grid.cellWidth * grid.maxPerLine;
            _widget.height= (int)grid.cellHeight * lineCount;
            BoxCollider col = this.gameObject.GetComponent<BoxCollider>();
            // Keeps the click area the same size as the widget.
            col.size = new Vector3( _widget.width, _widget.height, 0 );
        }
    }

    public override void Destroy(){
        base.Destroy();
        // Destroys the icon objects under the parent, then clears the list so it holds no
        // destroyed references.
        NGUITools.DestroyChildren( unitIconParent );
        unitIconBases.Clear();
    }
}
