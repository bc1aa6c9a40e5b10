using UnityEngine;

// The beginner sign settings as a scene asset; the data itself comes from master/beginnersign.json.
public class BeginnerSignDataAsset : MonoBehaviour
{
}
