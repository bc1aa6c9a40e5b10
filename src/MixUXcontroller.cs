using System;
using System.Collections.Generic;
using UnityEngine;

public class MixUXcontroller : MonoBehaviour
{
	public interface IUXPlayer
	{
	}
}
