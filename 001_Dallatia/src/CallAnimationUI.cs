/*
 * Fades the AnimationCall text toward visible after CallEnter and toward hidden after CallExi, by
 * 0.05 alpha per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CallAnimationUI : MonoBehaviour {
	
	public GameObject AnimationCall;
	public bool IsIn;
	public Color UIBASE = Color.white;
	float iColorAlpha = 0;
	
	public void CallEnter ()
	{
		IsIn = true;
	}

	public void CallExi ()
	{
		IsIn = false;
	}

	void Awake ()
	{
	}


	void Update ()
	{
		// The colour is applied before alpha changes, so what is shown trails the stored alpha by
		// one frame.
		AnimationCall.GetComponent<Text>().color = new Color(UIBASE.r,UIBASE.g,UIBASE.b,iColorAlpha);
		if(IsIn)
		{
			if(iColorAlpha < 1)
			{
				iColorAlpha += 0.05f;
			}
		}
		else
		{
			if(iColorAlpha >= 0)
			{
				iColorAlpha -= 0.05f;
			}
		}
	}
}
