// Stand-in for NGUI's UIWrapContent (wraps a scroll view's children around for endless scrolling); only switched on or off by the game.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
}
