/*
 * Holds the anchor transforms of one login bonus list item as a public list.
 */
using UnityEngine;
using System.Collections.Generic;

#region CLASS
public class LoginBonusListItem : MonoBehaviour
{
	public List<Transform> loginBonusAnchors = new List<Transform>();

}
#endregion
