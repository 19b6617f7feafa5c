// Stand-in for SSAO Pro: the ambient occlusion camera effect as a component that is switched on and off; drawing is the renderer's part.
using UnityEngine;

public class SSAOPro : MonoBehaviour
{
}
