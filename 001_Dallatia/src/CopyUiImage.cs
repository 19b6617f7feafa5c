/*
 * Mirrors a source Image onto this object's Image every frame, copying the sprite, the whole
 * colour, or only the alpha, as the flags choose.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyUiImage : MonoBehaviour 
{

    public bool CopyImage;
    public bool CopyColor;
    public bool CopyAlpha;
    public Image Source;

	void Start () 
    {
	}
	
	/// <summary>
	/// Runs in LateUpdate, so changes made to Source during Update in the same frame are copied.
	/// </summary>
	void LateUpdate () 
    {
        if (CopyImage)
            GetComponent<Image>().sprite = Source.sprite;

        if (CopyColor)
            GetComponent<Image>().color = Source.color;

        // Runs after CopyColor and keeps this Image's RGB, taking only Source's alpha.
        if (CopyAlpha)
            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r,
                                                    GetComponent<Image>().color.g,
                                                    GetComponent<Image>().color.b,
                                                    Source.color.a);
	}
}
