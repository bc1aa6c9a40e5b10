using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CommonDialogSetting
{
}
