// Stand-in for UGUI MiniMap (Lovatto): a map item whose icon graphic is shown, hidden, tinted and destroyed.
using UnityEngine;
using UnityEngine.UI;

public class bl_MiniMapItem : MonoBehaviour
{
	public Graphic Graphic;
	public Color IconColor = Color.white;
	public bool OffScreen = true;
	public Transform Target;

	void Update()
	{
		if (Graphic != null) Graphic.color = IconColor;
	}

	public void ShowItem()
	{
		if (Graphic != null) Graphic.enabled = true;
	}

	public void HideItem()
	{
		if (Graphic != null) Graphic.enabled = false;
	}

	public void DestroyItem(bool immediate)
	{
		if (Graphic != null) Destroy(Graphic.gameObject, immediate ? 0f : 1f);
		Graphic = null;
	}
}
