/*
 * Holds experience, level and a reward amount, and shows level progress on an optional EnergyBar
 * whose range spans the current level's thresholds in LevelUpExpsPoints. AssignLevel clamps the
 * level to the last threshold and resets experience to that level's start. ChangeExpByPer grows
 * experience by a fraction and climbs levels while experience is above the threshold. ChangeExp
 * adds experience; on a Player-tagged object the owner forwards the gain to PointSystem, and a
 * non-owner relays it to the owner.
 */
using UnityEngine;
using System.Collections.Generic;
using EnergyBarToolkit;

public class Exps : Photon.MonoBehaviour {
	
	public float Experiences;
	public List<int> LevelUpExpsPoints = new List<int>();
	public EnergyBar UIBar;
	public int Level;
	public float RewardExperiences = 10f;
    public AudioClip LevelUpSound;

    void AssignLevel(int newLevel){
		
		Level = newLevel;
		
		// Example: with 5 thresholds, newLevel 7 becomes 4; an empty list gives -1, and the index
		// read below throws.
		if (Level > LevelUpExpsPoints.Count-1){
			Level = LevelUpExpsPoints.Count-1;
		}
		
		if(UIBar != null){

			UIBar.gameObject.GetComponent<EnergyBarRenderer>().labelFormat = (Level+1).ToString();
			UIBar.valueMax = LevelUpExpsPoints[Level];

			if (Level > 0){
				UIBar.valueMin = LevelUpExpsPoints[Level-1];
				UIBar.valueCurrent = LevelUpExpsPoints[Level-1];
				Experiences = LevelUpExpsPoints[Level-1];
			} else {
				UIBar.valueMin = 0;
				UIBar.valueCurrent = 0;
				Experiences = 0;
			}
		}
	}
	
	[PunRPC]void ChangeExp(float NewExps){
		Experiences += (int)NewExps;
		if (gameObject.tag == "Player" && photonView.isMine){
            PointSystem.Points.SendMessage("AddPlayerExps", NewExps);
        } else if (gameObject.tag == "Player" && !photonView.isMine) {
            photonView.RPC("ChangeExp", photonView.owner, NewExps);
        }
	}
	
	void ChangeExpByPer(float ExpPerBoost){
		Experiences += (int)(Experiences * ExpPerBoost);
		// Example: thresholds 100, 250, 500, Level 0, 200 exp and boost 0.5 give 300 exp; the loop
		// steps to Level 1, then 2, where 500 is not below 300, leaving the bar at 250–500.
		while(LevelUpExpsPoints[Level] < Experiences && Level < LevelUpExpsPoints.Count - 1){
			Level++;

			if(UIBar != null){
				UIBar.gameObject.GetComponent<EnergyBarRenderer>().labelFormat = (Level+1).ToString();
				UIBar.valueMax = LevelUpExpsPoints[Level];
				
				if (Level > 0){
					UIBar.valueMin = LevelUpExpsPoints[Level-1];
				} else {
					UIBar.valueMin = 0;
				}
			}
		}
		
		if(UIBar != null){
			UIBar.valueCurrent = (int)Experiences;
		}
	}
	
	void ChangeRewExp(float NewExps){
		RewardExperiences = (int)NewExps;
	}
	
	void ChangeRewExpByPer(float ExpPerBoost){
		RewardExperiences += (int)(RewardExperiences * ExpPerBoost);
	}

	void Start () {
		
		if (photonView.isMine){
			if (gameObject.tag == "Player"){
				Experiences = PlayerPrefs.GetInt("PlayerEXPS");
			}
		} else {
			enabled = false;
		}
	}
}
