using System;
using System.Collections.Generic;
using UnityEngine;

public class ListItemUnitBase : LanguageUtil
{
	public virtual void ResetState()
	{
	}
}
