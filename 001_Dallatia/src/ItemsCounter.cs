/*
 * Each frame, copies the parent EnergyBar's values onto this object's EnergyBar. Its label is
 * shown only while the parent is partly filled and has a maximum above 1.
 */
using UnityEngine;

public class ItemsCounter : MonoBehaviour {

	public EnergyBar ParentCounter;
	// Use this for initialization
	void Start () {
		ParentCounter =transform.parent.GetComponent<EnergyBar>();
	}
	
	// Update is called once per frame
	void Update () {
		// For example, a parent at 3 of 10 copies its values and shows the label, while 10 of 10
		// or a maximum of 1 hides it.
		if (ParentCounter.valueCurrent != ParentCounter.valueMax && ParentCounter.valueMax > 1) 
		{
			GetComponent<EnergyBar> ().valueCurrent = ParentCounter.valueCurrent;
			GetComponent<EnergyBar> ().valueMax= ParentCounter.valueMax;
			GetComponent<EnergyBarToolkit.EnergyBarRenderer> ().labelEnabled = true;
		}else{
			GetComponent<EnergyBarToolkit.EnergyBarRenderer> ().labelEnabled = false;
		}
	}
}
