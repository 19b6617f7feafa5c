/*
 * Draws a centred 300 by 200 launcher box with the status text and state name, a progress bar
 * while working, downloading or patching, a Download button that starts the patch download on a
 * new thread, and quits on exiting.
 */
using System;
using Launchie;
using UnityEngine;
using System.Threading;

public class LaunchieGUI3: LaunchieGUI{
	void OnGUI(){
		if (UnityEngine.Application.isEditor)
			return;
		GUI.skin.font = font;
		int w=(Screen.width-300)/2;
		int h=(Screen.height-200)/2;
		GUI.skin.box.wordWrap=true;
		GUI.Box(new Rect(w,h,300,200),_text + " " + _guistate);
		if (_guistate==GUIState.WORKING){
			// Bar width is twice the percentage with a 12-pixel minimum, so 50 fills half the
			// 200-wide box.
			GUI.Box(new Rect(w+50,h+50,(float)Math.Max(12,2*_progress),30),string.Empty);
			GUI.Box(new Rect(w+50,h+50,200,30),Math.Round(_progress,2)+"%");
		}else if (_guistate==GUIState.PATCHAVAIL){
			bool dlPushed=GUI.Button(new Rect(w+50,h+150,200,30),"Download");
			if (dlPushed){
				new Thread(llogic.DownloadPatch).Start();
			}
		}else if (_guistate==GUIState.DOWNLOADING || _guistate==GUIState.PATCHING){
			GUI.Box(new Rect(w+50,h+150,200,30),Math.Round(_progress,2)+"%");
			GUI.Box(new Rect(w+50,h+150,(float)Math.Max(12,2*_progress),30),string.Empty);
		}else if (_guistate==GUIState.EXITING){
			Application.Quit();
		}
	}
}
