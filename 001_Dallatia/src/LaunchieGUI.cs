/*
 * Base for the launcher GUIs: its setters store the status text, progress and state that
 * subclasses draw, and Start finds the LaunchieLogic component and sets the first message.
 */
using Launchie;
using UnityEngine;

public class LaunchieGUI: MonoBehaviour{
	protected string _text;
	protected int _guistate;
	public void setState(int guistate){
		_guistate=guistate;
	}
	public int getState(){
		return _guistate;
	}
	public void setText(string text){
		_text=text;
	}
	protected double _progress;
	public void setProgress(double progress){
		_progress=progress;
	}
	public Font font;
	void Start() {
		llogic=(LaunchieLogic)GetComponent("LaunchieLogic");
		_text="Checking for updates...";
	}
    protected LaunchieLogic llogic;
}
