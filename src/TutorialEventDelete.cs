/*
 * Marker component; TutorialEventButton destroys itself on objects that carry it.
 */
using UnityEngine;

public class TutorialEventDelete : MonoBehaviour 
{
	void Awake()
	{
	}
}
