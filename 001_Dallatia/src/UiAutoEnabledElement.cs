using UnityEngine;
using UnityEngine.UI;
public class UiAutoEnabledElement : MonoBehaviour
{
	public Button FirstSelectedButton;


	// method used to find / highlight the first element in the menu
	public void OnEnable ()
	{
		if (FirstSelectedButton) {
			// Selecting twice helps the highlight take effect when the menu is enabled again.
			FirstSelectedButton.Select ();
			FirstSelectedButton.Select ();
		}

	}
	void Start(){
	
	}
}
