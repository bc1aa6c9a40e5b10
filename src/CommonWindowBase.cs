using UnityEngine;

/// <summary>
/// 汎用ウィンドウ基底クラス
/// ※WindowBaseがデカすぎて継承に向かないので作成
/// </summary>
public class CommonWindowBase : CommonDialogBase
{
    /// <summary>
    /// Title area object for windows built on this class.
    /// </summary>
    public GameObject titleBox;
}
