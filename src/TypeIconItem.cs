/*
 * One type icon in a unit-type filter: Init stores the type data and press callback, moves the
 * hierarchy to the parent's layer and sets the sprite; a press forwards this item to the callback
 * only when the type is enabled, and the other methods toggle or tint the sprites and collider.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// タイプアイコンアイテム.
/// </summary>
public class TypeIconItem : LanguageUtil
{
		public UISprite typeIconSprite;
		public UISprite lightFrameSprite;
		public UILabel typeLabel;

		public BoxCollider iconCollider;
		public UIEventTrigger eventTrigger;
		
	#region メンバ変数
		/// <summary>タイプデータ.</summary>
		public UnitTypeData typeData;

		/// <summary>フィルターイベント.</summary>
		public Action<TypeIconItem> filterEvent;
	#endregion


	#region プロパティ
		/// <summary>
		/// Builds a new list on every access, holding only the widgets that are assigned.
		/// </summary>
		public List<UIWidget> getWidgetObjects {
			get {
				List<UIWidget> list = new List<UIWidget> ();
				
				if (typeIconSprite) {
					list.Add (typeIconSprite);
				}
				
				if (lightFrameSprite) {
					list.Add (lightFrameSprite);
				}
				
				if (typeLabel) {
					list.Add (typeLabel);
				}
				
				return list;
			}
		}
	#endregion

	#region プロパティ（整数値）
		public int getTypeId {
			get { return (int)typeData.id; }
		}

		public int getSortNo {
			get { return (int)typeData.sortNo; }
		}
	#endregion


	#region メソッド
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init (UnitTypeData _typeData, Action<TypeIconItem> _filterEvent, Transform _parent)
		{
			typeData = _typeData;
			filterEvent = _filterEvent;
			
			//レイヤーの調整
			foreach(Transform t in GetComponentsInChildren<Transform>()) {
			
				t.gameObject.layer = _parent.gameObject.layer;
			}

			// A sprite name of "0" leaves the sprite as set on the prefab.
			if (typeData.typeSpriteName != "0") {

				SetTypeIcon ();
				
			}
		}

		/// <summary>
		/// アイコンのアクティブ処理.
		/// </summary>
		public void SetActiveIcon (bool _enabled)
		{
				typeIconSprite.enabled = _enabled;
				if (typeLabel) {
						typeLabel.enabled = _enabled;
				}
		}
		/// <summary>
		/// 光枠の表示処理.
		/// </summary>
		public void SetLightFrame (bool _enabled)
		{
				lightFrameSprite.enabled = _enabled;
		}

		/// <summary>
		/// タイプアイコンのスプライト設定処理.
		/// </summary>
		public void SetTypeIcon ()
		{
			if (typeData == null) { return;}

			typeIconSprite.spriteName = typeData.typeSpriteName;
		}

		public void SetColor (Color c)
		{
			typeIconSprite.color = c;
		}

		public void SetActive (bool _enabled)
		{
				SetActiveIcon (_enabled);
				SetLightFrame (_enabled);
				iconCollider.enabled = _enabled;
		}

		/// <summary>
		/// フィルター押下時の処理.
		/// </summary>
		public void OnPressFilterTypeCategory ()
		{
			if (typeData == null) { return; }
			if (filterEvent == null) { return; }
			// Types whose data is disabled ignore presses even when the collider is on.
			if (typeData.enabled == false) { return; }

			filterEvent (this);
		}

		public void SetState (bool isEnabled, bool isCollider = true)
		{
			Color c = isEnabled ? Color.white : Color.gray;
			SetColor (c);
			SetLightFrame (isEnabled);
			// The collider follows isCollider, not isEnabled, so a gray icon still receives
			// presses by default.
			iconCollider.enabled = isCollider;
		}
	#endregion
}
