using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SingleObject<TutorialManager>
{
}
