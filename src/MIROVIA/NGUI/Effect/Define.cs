/*
 * Effect shader settings: the property names and the UV, scroll, blend and post-effect modes.
 */
using UnityEngine;

namespace MIROVIA.NGUI.Effect
{
	// プロパティ
	public enum Property
	{
		/// <summary>
		/// Each member except _Mask has an int property of the same name on IPropertyAdaptor.
		/// </summary>
		_Mask,
		_SrcFactor,
		_DstFactor,
		_UVTrans,
		_UVScroll,
		_Effect,
		_Blink,
		_Blend,
		_From,
		_Color1,
		_Color2,
		_Clip,
		_Border,
		_Distortion,
	}

	// 座標計算方法
	public enum UVType
	{
		/// <summary>
		/// Every enum in this file is numbered from 0 in order, so reordering members changes their
		/// values.
		/// </summary>
		Default,
		Polar,
		Rotate,
		Animation,
	}

	// 座標移動法
	public enum UVScroll
	{
		Linear,
		Sin,
		Cos,
		SinArea,
		CosArea,
		Random,
	}

	// 合成法
	public enum BlendType
	{
		Mix,
		Add,
		Mul,
		Sub,
	}

	// ポストエフェクト
	public enum PostType
	{
		None,
		Sepia,
		Monochrome,
	}
}
