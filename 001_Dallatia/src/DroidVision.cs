/*
 * Holds a VCR distortion filter and a list of camera scripts, which DroidInfos drives through
 * broadcast messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class DroidVision : MonoBehaviour {

	public CameraFilterPack_TV_Vcr CameraDistortion;
	public List<MonoBehaviour> CameraScripts = new List<MonoBehaviour>(); 
	// Use this for initialization
	void Start () {
		// Adds the filter if it is missing so that CameraDistortion is set after Start, and starts
		// with it off.
		if(!gameObject.GetComponent<CameraFilterPack_TV_Vcr>()) {
			gameObject.AddComponent<CameraFilterPack_TV_Vcr>();
		}
		CameraDistortion = gameObject.GetComponent<CameraFilterPack_TV_Vcr>();
		ChangeLvlDistortion(0);
	}

	void ChangeLvlDistortion(float newdistrotion) {
		if(CameraDistortion != null) {
			CameraDistortion.Distortion = newdistrotion;
			// Zero or negative values disable the filter instead of leaving it on with no
			// distortion.
			if(newdistrotion > 0) {
				CameraDistortion.enabled = true;
			}else{
				CameraDistortion.enabled = false;
			}
		}
	}

	void EnableThem() {
		for(int i = 0; i < CameraScripts.Count; i++) {
			CameraScripts[i].enabled = true;
		}
	}

	void DisableThem() {
		for(int i = 0; i < CameraScripts.Count; i++) {
			CameraScripts[i].enabled = false;
		}
	}
}
