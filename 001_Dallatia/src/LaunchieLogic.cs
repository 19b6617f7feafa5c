using System;
using System.Threading;
using Launchie;
using UnityEngine;

/// <summary>
/// Drives Launchie beside the GUI: checks for an update, then on DownloadPatch downloads, extracts and
/// starts the updater. Errors go to the ErrorHandler on the same object.
/// </summary>
public class LaunchieLogic: MonoBehaviour{
	public string updateUrl="http://127.0.0.1:8000";
	public string currentVersion="1.0";
	Launchie.Launchie launchie;
	Thread checker;
	LaunchieGUI gui;
	ErrorHandler errors;
	bool done;
	void Start(){
		gui=GetComponent<LaunchieGUI>();
		errors=GetComponent<ErrorHandler>();
	}
	void Update(){
		// The check starts once every script on the object has run Start, so the ErrorHandler can take errors.
		if (checker==null){
			checker=new Thread(Check);
			checker.IsBackground=true;
			checker.Start();
		}
	}
	void Check(){
		int available=-1;
		try{
			launchie=new Launchie.Launchie(updateUrl,currentVersion);
			launchie.setOnError(OnError);
			launchie.setOnProgress(gui.setProgress);
			available=launchie.Check();
		}catch (Exception ex){
			OnError(ex);
		}
		if (available==1){
			string notes=launchie.DownloadReleaseNotes();
			gui.setText("Version "+launchie.getAvailableVersion()+" is available.\n"+notes);
			gui.setState(GUIState.PATCHAVAIL);
		}else if (available==0){
			gui.setText("The game is up to date.");
			gui.setState(GUIState.NOPATCHAVAIL);
		}else{
			gui.setText("Could not check for updates.");
		}
	}
	public void DownloadPatch(){
		gui.setProgress(0);
		gui.setText("Downloading version "+launchie.getAvailableVersion()+"...");
		gui.setState(GUIState.DOWNLOADING);
		if (!Run(launchie.Download))
			return;
		gui.setText("Installing version "+launchie.getAvailableVersion()+"...");
		gui.setState(GUIState.PATCHING);
		if (!Run(launchie.Extract) || !Run(launchie.Finish))
			return;
		gui.setState(GUIState.EXITING);
	}
	// Launchie reports success through OnDone and failure through OnError, so a step succeeded when OnDone ran.
	bool Run(Action step){
		done=false;
		launchie.setOnDone(Done);
		step();
		if (!done)
			gui.setText("The update failed.");
		return done;
	}
	void Done(){
		done=true;
	}
	void OnError(Exception ex){
		errors.Add(ex);
	}
}
