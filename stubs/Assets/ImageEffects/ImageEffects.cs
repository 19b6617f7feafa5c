// Stand-in for Unity Standard Assets Image Effects: the blur and the legacy antialiasing camera effects as components that are switched on and off; drawing is the renderer's part.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
	}
}
