// Stand-in for Camera Filter Pack (VETASOFT): the camera filters as components holding their settings; drawing is the renderer's part.
using UnityEngine;

public class CameraFilterPack_Color_GrayScale : MonoBehaviour
{
}

public class CameraFilterPack_TV_Vcr : MonoBehaviour
{
	public float Distortion = 1f;
}
