using System;
using UnityEngine;

/// <summary>
/// Shows ex once an ErrorHandler has set it, with a button to quit.
/// </summary>
public class ErrorBehaviour: MonoBehaviour{
	public Exception ex;
	void OnGUI(){
		if (ex==null)
			return;
		int w=(Screen.width-300)/2;
		int h=(Screen.height-200)/2;
		GUI.skin.box.wordWrap=true;
		GUI.Box(new Rect(w,h,300,200),"Error: "+ex.Message);
		if (GUI.Button(new Rect(w+50,h+150,200,30),"Exit")){
			Application.Quit();
		}
	}
	void OnDestroy(){
		// ErrorHandler3 destroys every other script on the object, this one too; the error moves to a new object so it stays shown.
		if (ex!=null){
			new GameObject("Error").AddComponent<ErrorBehaviour>().ex=ex;
		}
	}
}
