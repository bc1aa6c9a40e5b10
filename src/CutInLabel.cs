using UnityEngine;

// The name of a skill shown during its cut-in.
public class CutInLabel : MonoBehaviour
{
	public UILabel label;
}
