/*
 * Drives a controller-operated virtual cursor over a UI canvas: the right stick moves this object,
 * a GraphicRaycaster finds the UI elements under it each frame, and the last qualifying Button or
 * Toggle in the hits is selected and clicked with the A input. Hover state is carried between
 * frames in two lists so enter and exit messages go out only on change. Whether the cursor image
 * shows depends on the UseController preference, the Photon connection and room state, and several
 * static menu objects; when it is hidden inside a room the frame ends before any movement or
 * clicking.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class CustomMouse : MonoBehaviour 
{
	
	public Button SelectedButton;
	public Toggle SelectedToggle;
	public float CursorSpeed = 5f;
	/// <summary>
	/// Subtracted from the cursor position before raycasting; with both at -0.5 the ray point sits
	/// 0.5 units right of and above the cursor.
	/// </summary>
	public float cursorHeight =-0.5f;
	public float cursorWidth = -0.5f;

	public GraphicRaycaster raycaster;

	/// <summary>
	/// World z of the cursor taken in Start, reapplied as the local z whenever the cursor is
	/// recentred.
	/// </summary>
	float customMouseDepth;

	/// <summary>
	/// Cleared for 0.25 s by CanClickAgain after each click, so clicks are spaced at least that far
	/// apart.
	/// </summary>
	bool CanClick = true;

	//this is the ray cast hit, use this for all your hit testing needs.
	public List<RaycastResult> objectsHit = new List<RaycastResult>();

	bool Found;


	/// <summary>
	/// This frame's hits and the previous frame's; comparing them yields the enter and exit
	/// messages.
	/// </summary>
	private List<GameObject> objectsIn = new List<GameObject>();
	private List<GameObject> objectsWasIn = new List<GameObject>();
	void Start()
	{
		// Off the editor and Xbox One the virtual cursor is hidden and this component turned off,
		// leaving only the system mouse.
		if(!Application.isEditor && Application.platform != RuntimePlatform.XboxOne)
		{
			GetComponent<Image>().enabled = false; 
			this.enabled = false;
		}
		if(Application.platform == RuntimePlatform.XboxOne)
		{
			// Forces controller mode, which Update reads from PlayerPrefs every frame.
			PlayerPrefs.SetInt("UseController", 1);
		}

		customMouseDepth = this.transform.position.z;
		CanClick = true;
	}

	bool SomethingIsActive;
	void Update () 
	{
		
		if(!Application.isEditor && Application.platform != RuntimePlatform.XboxOne)
		{
			return;
		}
		
		// Mouse mode: give the system cursor back, hide the virtual one and skip everything below.
		if(PlayerPrefs.GetInt ("UseController") == 0)
		{
			
			if(Cursor.visible == false)
			{
				Cursor.visible = true; 
				Cursor.lockState = CursorLockMode.None;
			}
			if(gameObject.GetComponent<Image>() != null)
			{
				if(gameObject.GetComponent<Image>().enabled)
				{
					gameObject.GetComponent<Image>().enabled = false; 
				}
			}
			
			return;
		}
		
		
		// First controller-mode frame after the system cursor was visible: hide it and recentre
		// the virtual cursor; the lock is applied only outside the editor.
		if(Cursor.visible == true)
		{
			Cursor.visible = false;
			this.transform.localPosition = new Vector3(0,0,customMouseDepth);
			if(Application.isEditor == false)
			{
				Cursor.lockState = CursorLockMode.Locked;
			}
			
		}
		
		if(PhotonNetwork.connected == true)
		{
			// Connected but not in a room is treated like a menu screen, so the cursor is shown.
			if(PhotonNetwork.room == null)
			{
				if(gameObject.GetComponent<Image>() != null)
				{
					if(gameObject.GetComponent<Image>().enabled == false)
					{
						gameObject.GetComponent<Image>().enabled = true; 
					}
				}
			}
			else
			{
				// Inside a room the cursor is wanted only while one of these overlays is open;
				// each static object is checked for null before use.
				SomethingIsActive = false;
				if(PAUSE_UI.ThePauseMenu != null)
					if(PAUSE_UI.ThePauseMenu.PauseMenu.activeSelf == true)
						SomethingIsActive = true;
				
				//start mission menu
				if(DungeonStats.DunStats != null)
					if(DungeonStats.DunStats.MissionMenu.activeSelf == true)
						SomethingIsActive = true;
				
				//end day and victory
				if(PointSystem.Points != null)
				{
					if(PointSystem.Points.FinalUIDungeon.activeSelf == true || PointSystem.Points.FinalUIPvp.activeSelf == true)
					{
						SomethingIsActive = true;
					}
				}
				//profiles change front page menu
				if(ChangeProfiles.ProfilerChange != null)
					if(ChangeProfiles.ProfilerChange.ProfileUiHolder != null)
						if(ChangeProfiles.ProfilerChange.ProfileUiHolder.transform.GetChild(0).gameObject.activeSelf == true)
							SomethingIsActive = true;
				if(SomethingIsActive == true)
				{
					if(gameObject.GetComponent<Image>() != null)
					{
						if(gameObject.GetComponent<Image>().enabled == false)
						{
							gameObject.GetComponent<Image>().enabled = true; 
						}
					}
				}
				else
				{
					if(gameObject.GetComponent<Image>() != null)
					{
						if(gameObject.GetComponent<Image>().enabled == true)
						{
							gameObject.GetComponent<Image>().enabled = false; 
						}
					}
					// No overlay open: the cursor is hidden and the frame ends, so the stick
					// neither moves it nor selects anything.
					return;
				}
			}
		}
		else
		{
			//in the hub or whatever, always have it enabled
			if(gameObject.GetComponent<Image>() != null)
			{
				if(gameObject.GetComponent<Image>().enabled == false)
				{
					gameObject.GetComponent<Image>().enabled = true; 
				}
			}
		}
		
		
		// Right-stick axis names differ by platform; readings within 0.1 of zero are dropped as a
		// dead zone, and other platforms leave both at zero.
		float RightStickX = 0f;
		float RightStickY = 0f;
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if(Input.GetAxis("4AxisTr") > .1f || Input.GetAxis("4AxisTr") < -.1f)
			{
				RightStickX = Input.GetAxis ("4AxisTr");
			}
			
			if(Input.GetAxis("5AxisTr") > .1f || Input.GetAxis("5AxisTr") < -.1f)
			{
				RightStickY = Input.GetAxis ("5AxisTr");  
			}
		}
		else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			if(Input.GetAxis("3AxisTr") > .1f || Input.GetAxis("3AxisTr") < -.1f)
			{
				RightStickX = Input.GetAxis ("3AxisTr");
			}
			
			if(Input.GetAxis("4AxisTr") > .1f || Input.GetAxis("4AxisTr") < -.1f)
			{
				RightStickY = Input.GetAxis ("4AxisTr");  
			}
		}
		else if(Application.platform == RuntimePlatform.LinuxPlayer)
		{
			
			if(Input.GetAxis("4AxisTr") > .1f || Input.GetAxis("4AxisTr") < -.1f)
			{
				RightStickX = Input.GetAxis ("4AxisTr");
			}
			
			if(Input.GetAxis("5AxisTr") > .1f || Input.GetAxis("5AxisTr") < -.1f)
			{
				RightStickY = Input.GetAxis ("5AxisTr");  
			}
		}
		
		if(RightStickX != 0 || RightStickY != 0)
		{
			// Movement is per frame and Y is negated, so positive stick Y moves the cursor down;
			// for example X 0.5 at speed 5 moves 2.5 units right.
			this.transform.localPosition += new Vector3(RightStickX * CursorSpeed, -RightStickY * CursorSpeed,0);   
		}
		
		
		PointerEventData pointerData = new PointerEventData(EventSystem.current);
		
		pointerData.position = this.transform.position - new Vector3(cursorWidth,cursorHeight,0);  
		
		// New lists each frame, so objectsHit holds only this frame's results.
		objectsHit = new List<RaycastResult>();
		
		raycaster.Raycast(pointerData,objectsHit);
		
		Found = false;
		
		objectsIn = new List<GameObject>();
		
		// Enter is sent only to objects not hit last frame. Every hit is tried as a Button, a
		// Toggle and a child of a Toggle; when several qualify, the last one checked wins and
		// clears the other kind.
		for(int i = 0; i < objectsHit.Count; i++)
		{
			
			if(!objectsWasIn.Contains(objectsHit[i].gameObject))
			{
				
				objectsHit[i].gameObject.SendMessage("XBoxPointerEnter", SendMessageOptions.DontRequireReceiver);
			}
			objectsIn.Add(objectsHit[i].gameObject);
			
			if(objectsHit[i].gameObject.GetComponent<Button>())
			{
				if(objectsHit[i].gameObject.GetComponent<Button>().interactable)
				{
					if(objectsHit[i].gameObject.GetComponent<Button>().enabled)
					{
						objectsHit[i].gameObject.GetComponent<Button>().Select(); 
						
						SelectedButton = objectsHit[i].gameObject.GetComponent<Button>();
						SelectedToggle = null;
						Found = true;
					}
				}
			}
			
			if(objectsHit[i].gameObject.GetComponent<Toggle>())
			{
				if(objectsHit[i].gameObject.GetComponent<Toggle>().interactable)
				{
					if(objectsHit[i].gameObject.GetComponent<Toggle>().enabled)
					{
						objectsHit[i].gameObject.GetComponent<Toggle>().Select(); 
						SelectedToggle = objectsHit[i].gameObject.GetComponent<Toggle>();
						SelectedButton = null;
						Found = true;
					}
				}
			}
			
			
			// Lets a hit on a child graphic select the Toggle on its parent.
			if(objectsHit[i].gameObject.transform.parent.gameObject.GetComponent<Toggle>())
			{
				if(objectsHit[i].gameObject.transform.parent.gameObject.GetComponent<Toggle>().interactable)
				{
					if(objectsHit[i].gameObject.transform.parent.gameObject.GetComponent<Toggle>().enabled)
					{
						objectsHit[i].gameObject.transform.parent.gameObject.GetComponent<Toggle>().Select(); 
						SelectedToggle = objectsHit[i].gameObject.transform.parent.gameObject.GetComponent<Toggle>();
						SelectedButton = null;
						Found = true;
					}
				}
			}
		}
		
		// Destroyed objects compare equal to null and are removed, with i stepped back so the next
		// entry is not skipped; live objects no longer hit get the exit message.
		for(int i = 0; i < objectsWasIn.Count; i++)
		{
			if(objectsWasIn[i] == null)
			{
				objectsWasIn.RemoveAt(i); 
				i--;
			}
			else
			{
				if(!objectsIn.Contains(objectsWasIn[i]))
				{
					objectsWasIn[i].SendMessage("XBoxPointerExit", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		// This frame's hits become next frame's baseline.
		objectsWasIn = new List<GameObject>();
		
		for(int i = 0; i < objectsIn.Count; i++)
		{
			objectsWasIn.Add(objectsIn[i]);
		}
		
		// Nothing selectable under the cursor clears any earlier selection, so A does nothing.
		if(Found == false)
		{
			
			SelectedButton = null;
			SelectedToggle = null;
		}
		
		
		if(objectsHit.Count == 0)
		{
			SelectedButton = null;
			SelectedToggle = null;
		}
		// At most one of SelectedButton and SelectedToggle is set here, since each selection
		// clears the other; the coroutine runs up to its first yield before the handlers, so
		// CanClick is already false.
		if(CanClick == true)
		{
			if(SelectedButton != null && this.gameObject.GetComponent<Image>().IsActive() && ControllerInputsV2.ControllerInputs.IsInput("A", "Down") == true)
			{
				StartCoroutine("CanClickAgain");
				SelectedButton.onClick.Invoke();
				SelectedButton.gameObject.SendMessage("SendOnClick", SendMessageOptions.DontRequireReceiver);
			}
			if(SelectedToggle != null && this.gameObject.GetComponent<Image>().IsActive() && ControllerInputsV2.ControllerInputs.IsInput("A", "Down") == true)
			{
				StartCoroutine("CanClickAgain");
				// Toggles carrying Inv_ButtonsScript get the SendOnClick message instead of having
				// isOn flipped.
				if(SelectedToggle.gameObject.GetComponent<Inv_ButtonsScript>())
					SelectedToggle.gameObject.SendMessage("SendOnClick", SendMessageOptions.DontRequireReceiver);
				else
					SelectedToggle.isOn = !SelectedToggle.isOn;
			}
		}
	}
	
	/// <summary>
	/// Blocks clicks for 0.25 s of scaled time.
	/// </summary>
	IEnumerator CanClickAgain()
	{
		CanClick = false;
		yield return new WaitForSeconds (.25f);
		CanClick = true;
	}
}
