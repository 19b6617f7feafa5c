/*
 * Spawns the local player for a tutorial scene, wires the camera, listener and HUD to it, then
 * runs a numbered sequence of tutorial steps. Start performs the setup with short waits and ends
 * by calling NextDescription, which moves curStep from -1 to 0. LateUpdate polls the completion
 * condition for the current step each frame and calls CompleteStep when it is met. CompleteStep
 * sets LoadingNextStep to pause polling, plays feedback and schedules NextDescription one second
 * later, which advances curStep, applies that step's setup and shows its description. Reaching
 * step 8 shows the completion screen and reward icon.
 */
using UnityEngine;
using static Loading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MovementEffects;
using static ControllerInputsV2;

public class Tutorial : MonoBehaviour {

	public GameObject SpawnPlayer;
	public GameObject SpawnEffect;
	public GameObject SpawnPlace;
	public PlayerUI TheUI;
	GameObject SpawnedPlayer;
	public AudioSource SuccessAudioTutorial;
	public UnityStandardAssets.ImageEffects.BlurOptimized BlurE;
	public GameObject ReactUI,PlayerUI,FinalUI;

	public List<string> TutorialStepsDescription = new List<string>();
	/// <summary>
	/// -1 matches no branch in LateUpdate, so nothing is polled until Start's final NextDescription
	/// moves it to 0.
	/// </summary>
	public int curStep = -1;

	public float Distance;
	/// <summary>
	/// True between CompleteStep and the delayed NextDescription, so the same step cannot complete
	/// again during that one-second wait.
	/// </summary>
	public bool LoadingNextStep;
	public GameObject EnemyTarget;
	public GameObject PickUp;
	public GameObject TutorialComplete;
	public GameObject [] Crystals;
	public Image RewardIcon;
	public Text TutorialText;
	public Image TutorialCompleteImage;

	IEnumerator Start(){

		PickUp.SetActive (false);

		GameObject clone = Instantiate (SpawnEffect, SpawnPlace.transform.position, Quaternion.identity) as GameObject;
		SpawnedPlayer = Instantiate (SpawnPlayer, SpawnPlace.transform.position, Quaternion.identity) as GameObject;
		SpawnedPlayer.SendMessage ("IsNotInLobby");
		// Movement, items and specials stay locked during setup; movement is turned back on after
		// the second wait.
		SpawnedPlayer.GetComponent<PlayerScript> ().ChangeMove (false);
		SpawnedPlayer.GetComponent<PlayerScript> ().CantUseItems = true;
		SpawnedPlayer.GetComponent<PlayerScript> ().CantUseSpecial = true;
		PlayerScript.LocalPlayerScript = SpawnedPlayer.GetComponent<PlayerScript>();
		PlayerScript.LocalPlayerScript.PlayerCamera = Camera.main.gameObject;
		Camera.main.transform.parent.BroadcastMessage("AssignObjectFocus", SpawnedPlayer.transform);
		Camera.main.transform.parent.BroadcastMessage("AssingSightPlayer", SpawnedPlayer);
		Camera.main.transform.parent.gameObject.SendMessage ("AssignTarget", SpawnedPlayer);
		Camera.main.GetComponent<ClearSight> ().enabled = false;
		CharacterData.Data.chara.PlayerSpeedBase = 1f;
		GameObject.Find("_LightControllers").SendMessage("SetLighting");
		PlayerScript.LocalPlayerScript.Listener.gameObject.SetActive (true);
		PlayerScript.LocalPlayerScript.Listener.enabled = true;

		yield return new WaitForSeconds (0.5f);

		LoadingScreen.StopLoading ();

		string Off1 = string.Empty;
		string Off2 = string.Empty;
		string Off3 = string.Empty;
		string Off4 = string.Empty;
		// Each equipped unique ID is found in Item_Unigue_ID and its base ID is read from
		// Item_Base_ID at the same index. Slots 2 to 4 are skipped when their UID is the literal
		// string "null", leaving an empty base ID.
		Off1 = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)];
		if (CharacterData.Data.chara.Equiped_Offhand_2_Item_UID != "null") {
			Off2 = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)];
		}
		if (CharacterData.Data.chara.Equiped_Offhand_3_Item_UID != "null") {
			Off3 = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)];
		}
		if (CharacterData.Data.chara.Equiped_Offhand_4_Item_UID != "null") {
			Off4 = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)];
		}
		TheUI.AssignPlayer (SpawnedPlayer, true, CharacterData.Data.chara.Player_NickName, "1", Off1, Off2, Off3, Off4, string.Empty);

		float newHealth = CharacterData.Data.chara.PlayerHealthBase;
		SpawnedPlayer.SendMessage ("ChangeHealth", newHealth);
		SpawnedPlayer.SendMessage ("FullHealth", newHealth);
		CharacterData.Data.chara.PlayerRegenerationBase = 100f;
		SpawnedPlayer.SendMessage ("FullEnergy");

		EventsController.Events.MainEventText.transform.parent.transform.parent.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.3f);

		if (SpawnedPlayer.GetComponent<PlayerScript>().Listener) {
			SpawnedPlayer.GetComponent<PlayerScript>().Listener.gameObject.SetActive(true);
			SpawnedPlayer.GetComponent<PlayerScript>().Listener.enabled = true;
		}
		SpawnedPlayer.GetComponent<PlayerScript>().ChangeMove (true);
		SpawnedPlayer.GetComponent<PlayerScript>().NoShootPlaceMode = true;
		SpawnedPlayer.GetComponent<PlayerScript>().SpawnPosition = SpawnPlace;
		SpawnedPlayer.SendMessage ("StartCheckEquipment");

		NextDescription ();

		TheUI.gameObject.SetActive (true);
	}

	void LateUpdate () {
		if (LoadingNextStep) {
			return;
		}

		if (curStep == 0) { //walk few meters
			// Step 0 completes once the player is more than 10 units from the spawn point.
			Distance = Vector3.Distance(SpawnedPlayer.transform.position, SpawnPlace.transform.position);
			if (Distance > 10) {
				CompleteStep ();
			}
		} else if (curStep == 1) { //press Q or E
			if (Input.GetKeyDown (KeyCode.Q) || Input.GetKeyDown (KeyCode.E)) {
				CompleteStep ();
			}
		} else if (curStep == 2) {
			// For step 2, a UseController value of 1 means the controller Y button and 0 means
			// Left Shift. Either way the player must also be moving, per the animator's "Moving"
			// bool.
			if (PlayerPrefs.GetInt("UseController") == 1) {
				if (ControllerInputsV2.ControllerInputs.IsInput ("Y", "Down") && SpawnedPlayer.GetComponent<PlayerScript>().PlayerAnim.GetBool("Moving")) {
					CompleteStep ();
				}
			} else if (PlayerPrefs.GetInt("UseController") == 0) {
				if (Input.GetKeyDown (KeyCode.LeftShift) && SpawnedPlayer.GetComponent<PlayerScript>().PlayerAnim.GetBool("Moving")) {
					CompleteStep ();
				}
			}
		} else if (curStep == 3) {
			// Step 3 completes when any one crystal is destroyed or at zero health. The break
			// keeps a second crystal from calling CompleteStep in the same frame.
			for (int a = 0; a < Crystals.Length; a++) {

				if (Crystals[a] == null || Crystals[a].GetComponent<Health>().CurHealth <= 0) {
					CompleteStep ();
					break;
				}
			}
		} else if (curStep == 4) {
			// Step 4 completes when the target's health drops to 1000 or lower; step 6 waits for
			// the target object to be destroyed.
			if (EnemyTarget.GetComponent<Health> ().CurHealth <= 1000) {
				CompleteStep ();
			}
		} else if (curStep == 5) { //Change Item
			if ((PlayerPrefs.GetInt("UseController") == 0 && Input.GetKeyDown(KeyCode.Alpha1)) || 
				(PlayerPrefs.GetInt("UseController") == 1 && ControllerInputsV2.ControllerInputs.IsInput("Up", "Down"))) {
				SpawnedPlayer.GetComponent<PlayerScript>().NoShootPlaceMode = false;
				CompleteStep ();
			}
		} else if (curStep == 6) {
			if (EnemyTarget == null) {
				CompleteStep ();
			}
		} else if (curStep == 7) {
			if (PickUp == null) {
				CompleteStep ();
			}
		}
	}

	void CompleteStep() {
		SuccessAudioTutorial.Play ();
		TutorialCompleteImage.color = Color.green;

		LoadingNextStep = true;
		// Leaving step 4 disables shooting again and toggles movement off and on. Step 5
		// re-enables shooting when the item switch is pressed.
		if(curStep == 4){
			SpawnedPlayer.GetComponent<PlayerScript>().NoShootPlaceMode = true;
			SpawnedPlayer.GetComponent<PlayerScript>().ChangeMove(false);
			SpawnedPlayer.GetComponent<PlayerScript>().ChangeMove(true);
		}
		// The green image marks success until NextDescription resets it to white.
		Invoke ("NextDescription", 1f);
	}

	public void CompletedTutorial2(){
		// Loads the scene at build index 2.
		Application.LoadLevel (2);
	}

	void NextDescription() {
		// The checks below apply setup for the step just entered. For example, finishing step 3
		// makes curStep 4, which activates EnemyTarget.
		curStep++;
		if (curStep == 3) {
			SpawnedPlayer.GetComponent<PlayerScript>().NoShootPlaceMode = false;
		}
		if (curStep == 4) {
			SpawnedPlayer.GetComponent<PlayerScript>().NoShootPlaceMode = false;
			EnemyTarget.SetActive(true);
		}
		if (curStep == 5) {
			PlayerScript.LocalPlayerScript.CantUseItems = false;
		}
		if (curStep == 7) {
			PickUp.SetActive(true);
		}
		if (curStep == 8) {
			BlurE.enabled = true;
			ReactUI.SetActive(false);
			PlayerUI.SetActive(false);
			TutorialComplete.SetActive(true);
			// The reward icon is looked up from the socket manager's FinalReward, which is then
			// cleared.
			RewardIcon.sprite = CharacterData.Data.RetIcon(SocketManagerV2.ZENRELORSockets.FinalReward);
			SocketManagerV2.ZENRELORSockets.FinalReward = string.Empty;
		}
		LoadingNextStep = false;
		// When curStep equals the number of descriptions, the text is left unchanged. For example,
		// with 8 entries, step 8 keeps the step 7 text.
		if (curStep == TutorialStepsDescription.Count) {
		} else {
			TutorialText.text = TutorialStepsDescription [curStep];
			TutorialCompleteImage.color = Color.white;
		}
	}
}
