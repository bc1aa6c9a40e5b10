// Stand-in for Unity's UnityEngine.UI namespace and the Standard Assets BloomOptimized image effect.
namespace UnityEngine.UI
{
	// The game imports UnityEngine.UI in two files but uses none of its types; this keeps the namespace.
	public abstract class Graphic : MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : UnityEngine.MonoBehaviour
	{
		public float threshold = 0.25f;
		public float intensity = 0.75f;
	}
}
