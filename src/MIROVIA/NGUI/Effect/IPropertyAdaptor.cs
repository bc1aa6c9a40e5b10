/*
 * Supplies an int for each effect property and the uvKeys names for an adaptor. It covers every
 * Property member except _Mask.
 */
using UnityEngine;

namespace MIROVIA.NGUI.Effect
{
	// NGUI用のUsage属性アダプタ
	public interface IPropertyAdaptor
	{
		string[] uvKeys { get; }

		int _SrcFactor { get; }
		int _DstFactor { get; }
		int _UVTrans { get; }
		int _UVScroll { get; }
		int _Effect { get; }
		int _Blink { get; }
		int _Blend { get; }
		int _From { get; }
		int _Color1 { get; }
		int _Color2 { get; }
		int _Clip { get; }
		int _Border { get; }
		int _Distortion { get; }
	}
}
