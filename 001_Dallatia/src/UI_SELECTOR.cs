/*
 * Gives starting focus by calling Select on two buttons in turn when the scene starts, ending with
 * Start2Selected.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_SELECTOR : MonoBehaviour {

	public Button StartSelected;
	public Button Start2Selected;
	public Selectable StartSelecteds;
	public Selectable Start2Selecteds;

	void Start () {
		StartSelected.Select ();
		Start2Selected.Select ();
		StartSelected.Select ();
		StartSelected.Select ();
		Start2Selected.Select ();
	}
	void Update(){
	}

}
