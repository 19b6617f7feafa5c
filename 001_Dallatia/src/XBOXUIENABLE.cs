using UnityEngine;

public class XBOXUIENABLE : MonoBehaviour {

	public GameObject Holder;

	// Update is called once per frame

	public void LateUpdate () {

		if(Holder)
			{
				// Any value other than 1, including an unset key, hides Holder.
				if(PlayerPrefs.GetInt("UseController") == 1)
				{
					Holder.SetActive(true);
				}
				else
				{
					Holder.SetActive(false);
				}
			}
	
	}
}
