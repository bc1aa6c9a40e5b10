using UnityEngine;

// Fields of the tutorial page manager that no other part declares.
public partial class TutorialPageManager
{
	// The layer the tutorial overlays (mask, focus, colliders, cursor) are put in.
	public Transform contents;
}
