using System;
using System.Collections.Generic;
using UnityEngine;

// What the league's promotion effect shows at its end; the league page hands it on, nothing
// reads a value of it yet.
[Serializable]
public class PromoteFinishEffectInfo
{
}
