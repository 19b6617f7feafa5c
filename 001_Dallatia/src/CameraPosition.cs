/*
 * Drives the menu camera. Awake registers the static CamPos and finds the inventory. Each
 * LateUpdate reads the MainCharacter's HeavyArmor flag to choose between the light anchor set and
 * the B-suffixed heavy set. While scene changing is off and a MainMenu or InvpROFILES object
 * exists, the camera is moved with iTween.MoveUpdate toward an anchor picked by the colorize
 * window or CamID, looking at a matching target. JoinGame and ChangeScene show the loading screen
 * and load the next scene by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraPosition : MonoBehaviour {
	public Inventory Inv;
	public int CamID;
	public UI_NEW_CONTROLLER UI_NEW_Message;
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static CameraPosition CamPos;
	public bool enablechangescene;
	Vector3 StartPos;
	public Animation anim;
	public iTween.EaseType EasyTypeCam;
	public bool LightArmour;
	public bool HeavyArmour;
	
	public float LookTimeFloat;
	public float MoveTimeFloat;

	void Awake ()
	{
		CamPos = this;
		enablechangescene = false;
		StartPos = transform.eulerAngles;
		// An object named _Inventory with an Inventory component must exist when this awakes, or
		// this line throws.
		Inv = GameObject.Find("_Inventory").GetComponent<Inventory>();
	}

	public void SetupID (int i)
	{
		CamID = i;
	}

	#region Comunication Server

	
	/// <summary>
	/// Waits one frame, then stores GameType in PlayerPrefs under the key "GameType" and closes the
	/// UI windows. After starting the loading screen it waits 0.2 seconds before loading the next
	/// build index.
	/// </summary>
	public IEnumerator JoinGame (string GameType)
	{
		yield return null;
		PlayerPrefs.SetString("GameType", GameType);
		UI_NEW_Message.SendMessage("DisableAllWindows");
		Loading.LoadingScreen.StartLoading();
		yield return new WaitForSeconds(0.2f);
		PhotonNetwork.LoadLevel(Application.loadedLevel+1);
	}

	
	/// <summary>
	/// Starts JoinGame as a coroutine on this component.
	/// </summary>
	public void CallExit (string Type)
	{
		StartCoroutine(JoinGame(Type));
	}

	public IEnumerator ChangeScene ()
	{
		Loading.LoadingScreen.StartLoading();
		yield return new WaitForSeconds(0.2f);
		PhotonNetwork.LoadLevel(Application.loadedLevel+1);
	}
	#endregion Comunication Server

	void LateUpdate () 
	{
		if(Input.GetKeyDown(KeyCode.H))
		{

		}

		// The armour flags are re-derived every frame while MainCharacter exists, with exactly one
		// of them set. Without it they keep their previous values.
		if(GameObject.Find("MainCharacter"))
		{
			if(GameObject.Find("MainCharacter").GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
			{
				LightArmour = false;
				HeavyArmour = true;
			}
			else
			{
				LightArmour = true;
				HeavyArmour = false;
			}
		}

		// Awake sets this false, and the camera follows its anchors only while it stays false.
		if(!enablechangescene)
		{
			if(GameObject.Find("MainMenu") || GameObject.Find("InvpROFILES"))
			{
				if(GameObject.Find("InvpROFILES"))
				{
					if(LightArmour)
					{
						// An open colorize window overrides CamID and frames the body. CamID 1
						// frames the head, 2 the body, 3 the right weapon and 4 the left weapon.
						// Any other ID leaves the camera where it is.
						if(Inventory.MyItemInventory.ColorizeWindow.active)
						{
							// MoveUpdate is called every frame and eases the camera toward the
							// anchor over MoveTimeFloat, turning toward the target over
							// LookTimeFloat.
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSBody").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("BODYTARGET").transform,"looktime",LookTimeFloat));
						}
						else if(GameObject.Find("InvpROFILES") && CamID == 1)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSHead").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("HEADTARGET").transform,"looktime",LookTimeFloat));
						}
						else if(GameObject.Find("InvpROFILES") && CamID == 2)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSBody").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("BODYTARGET").transform,"looktime",LookTimeFloat));
						}
						else if(GameObject.Find("InvpROFILES") && CamID == 4)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSLWeapon").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("LWEAPONTARGET").transform,"looktime",LookTimeFloat));
						}	
						else if(GameObject.Find("InvpROFILES") && CamID == 3)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSRWeapon").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("RWEAPONTARGET").transform,"looktime",LookTimeFloat));
						}						
					}
					else if(HeavyArmour)
					{
						if(Inventory.MyItemInventory.ColorizeWindow.active)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSBodyB").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("BODYTARGET").transform,"looktime",LookTimeFloat));
						}
						else if(GameObject.Find("InvpROFILES") && CamID == 1)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSHeadB").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("HEADTARGETB").transform,"looktime",LookTimeFloat));
						}
						else if(GameObject.Find("InvpROFILES") && CamID == 2)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSBodyB").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("BODYTARGETB").transform,"looktime",LookTimeFloat));
						}
						else if(GameObject.Find("InvpROFILES") && CamID == 4)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSLWeaponB").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("LWEAPONTARGETB").transform,"looktime",LookTimeFloat));
						}	
						else if(GameObject.Find("InvpROFILES") && CamID == 3)
						{
							iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSRWeaponB").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("RWEAPONTARGETB").transform,"looktime",LookTimeFloat));
						}						
					}
				}
				else
				{
					// With MainMenu present but no InvpROFILES, the camera goes to the initial
					// anchor for the current armour type.
					if(LightArmour)
					{
						iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSInitial").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("INITIALTARGET").transform,"looktime",LookTimeFloat));
					}
					if(HeavyArmour)
					{
						iTween.MoveUpdate(gameObject, iTween.Hash("position",GameObject.Find("CAMPOSInitialB").transform.position,"time",MoveTimeFloat,"easytype",EasyTypeCam,"looktarget",GameObject.Find("INITIALTARGETB").transform,"looktime",LookTimeFloat));
					}
				}
			}
		}
	}
}
