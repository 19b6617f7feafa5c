/*
 * Launcher front ends and error handlers. Each ErrorHandler queues exceptions under a lock in Add,
 * and its Update takes at most one per frame on the main thread. ErrorHandler1 and ErrorHandler2
 * pass only InsufficientJavaVersionException and MissingJavaException on to ErrorBehaviour.
 * ErrorHandler3 passes any exception, after first destroying the object's other MonoBehaviours.
 * LaunchieGUI1 and LaunchieGUI2 draw a centred 300 by 200 box with the status text and, depending
 * on the state, a progress bar or a Download or Start button.
 */
using UnityEngine;
using System;
using Launchie;
using Launchie.Exceptions;

public class ErrorHandler1 : ErrorHandler
{
	/// <summary>
	/// Filled by Add and drained in Update; the lock guards every access, so Add can be called from
	/// a thread other than the main one.
	/// </summary>
	System.Collections.Generic.Queue<Exception> eq;
	
	public override void Add(Exception ex)
	{
		lock (this.eq)
		{
			eq.Enqueue(ex);
		}
	}
	
	void Start()
	{
		this.eq = new System.Collections.Generic.Queue<Exception>();
	}
	
	/// <summary>
	/// Only one exception is handled per frame; exceptions of other types are dequeued and dropped.
	/// </summary>
	void Update()
	{
		Exception ex = null;
		lock (this.eq)
		{
			if (eq.Count > 0)
			{
				ex = this.eq.Dequeue();
			}
		}
		
		if (ex != null)
		{
			if (ex is InsufficientJavaVersionException ||
			    ex is MissingJavaException)
			{
				gameObject.GetComponent<ErrorBehaviour>().ex = ex;
			}
		}
	}
}

public class LaunchieGUI1 : LaunchieGUI
{
    void OnGUI()
    {
        // Nothing is drawn in the editor.
        if (Application.isEditor)
        {
            return;
        }

        GUI.skin.font = font;
        int width = Screen.width;
        int height = Screen.height;

        // Centres the 300 by 200 box; on a 1920 by 1080 screen it starts at (810, 440).
        int x = (width - 300) / 2;
        int y = (height - 200) / 2;

        GUI.Box(new Rect(x, y, 300, 200), _text);

        if (_guistate == GUIState.WORKING)
        {
            // The bar is twice the percentage wide, so 100% fills the 200-pixel label box and
            // 37.5% gives 75 pixels. The minimum of 12 keeps an empty bar visible.
            GUI.Box(new Rect(x + 50, y + 50, (int)Math.Max(12, 2 * _progress), 30), string.Empty);
            GUI.Box(new Rect(x + 50, y + 50, 200, 30), Math.Round(_progress, 2) + "%");
        }
        else if (_guistate == GUIState.PATCHAVAIL)
        {
            bool button_click = GUI.Button(new Rect(x + 50, y + 150, 200, 30), "Download");
            if (button_click)
            {
				// The download runs on its own thread, so OnGUI keeps redrawing the progress in
				// the meantime.
				System.Threading.Thread t = new System.Threading.Thread(llogic.DownloadPatch);
				t.Start();
            }
        }
        else if (_guistate == GUIState.NOPATCHAVAIL)
        {
            bool button_click = GUI.Button(new Rect(x + 50, y + 150, 200, 30), "Start");
            if (button_click)
            {
				// Loads the scene with build index 1.
				Application.LoadLevel(1);
            }
        }
        else if (_guistate == GUIState.DOWNLOADING || _guistate == GUIState.PATCHING)
        {
            GUI.Box(new Rect(x + 50, y + 150, 200, 30), Math.Round(_progress, 2) + "%");
            GUI.Box(new Rect(x + 50, y + 150, (int)Math.Max(12, 2 * _progress), 30), string.Empty);
        }
        else if (_guistate == GUIState.EXITING)
        {
            Application.Quit();
        }
    }
}
public class ErrorHandler2 : ErrorHandler
{
	System.Collections.Generic.Queue<Exception> eq;
	
	public override void Add(Exception ex)
	{
		lock (this.eq)
		{
			eq.Enqueue(ex);
		}
	}
	
	void Start()
	{
		this.eq = new System.Collections.Generic.Queue<Exception>();
	}
	
	void Update()
	{
		Exception ex = null;
		lock (this.eq)
		{
			if (eq.Count > 0)
			{
				ex = this.eq.Dequeue();
			}
		}
		
		if (ex != null)
		{
			if (ex is InsufficientJavaVersionException ||
			    ex is MissingJavaException)
			{
				gameObject.GetComponent<ErrorBehaviour>().ex = ex;
			}
		}
	}
}

public class LaunchieGUI2 : LaunchieGUI
{
    /// <summary>
    /// Uses the same layout as LaunchieGUI1 but has no NOPATCHAVAIL branch, so in that state only
    /// the text box is drawn.
    /// </summary>
    void OnGUI()
    {
        if (Application.isEditor)
        {
            return;
        }

        GUI.skin.font = font;
        int width = Screen.width;
        int height = Screen.height;

        int x = (width - 300) / 2;
        int y = (height - 200) / 2;

        GUI.Box(new Rect(x, y, 300, 200), _text);

        if (_guistate == GUIState.WORKING)
        {
            GUI.Box(new Rect(x + 50, y + 50, (int)Math.Max(12, 2 * _progress), 30), string.Empty);
            GUI.Box(new Rect(x + 50, y + 50, 200, 30), Math.Round(_progress, 2) + "%");
        }
        else if (_guistate == GUIState.PATCHAVAIL)
        {
            bool button_click = GUI.Button(new Rect(x + 50, y + 150, 200, 30), "Download");
            if (button_click)
            {
				System.Threading.Thread t = new System.Threading.Thread(llogic.DownloadPatch);
				t.Start();
            }
        }
        else if (_guistate == GUIState.DOWNLOADING || _guistate == GUIState.PATCHING)
        {
            GUI.Box(new Rect(x + 50, y + 150, 200, 30), Math.Round(_progress, 2) + "%");
            GUI.Box(new Rect(x + 50, y + 150, (int)Math.Max(12, 2 * _progress), 30), string.Empty);
        }
        else if (_guistate == GUIState.EXITING)
        {
            Application.Quit();
        }
    }
}
public class ErrorHandler3 : ErrorHandler
{
	System.Collections.Generic.Queue<Exception> eq;
	
	public override void Add(Exception ex)
	{
		lock (this.eq)
		{
			eq.Enqueue(ex);
		}
	}
	
	void Start()
	{
		this.eq = new System.Collections.Generic.Queue<Exception>();
	}
	
	void Update()
	{
		Exception ex = null;
		lock (this.eq)
		{
			if (eq.Count > 0)
			{
				ex = this.eq.Dequeue();
			}
		}
		
		if (ex != null)
		{
			// Destroys every MonoBehaviour on the object other than this handler, then hands the
			// exception to ErrorBehaviour.
			MonoBehaviour[] controllers = gameObject.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour controller in controllers)
			{
				if (!(controller is ErrorHandler3))
				{
					Destroy(controller);
				}
			}
			
			gameObject.GetComponent<ErrorBehaviour>().ex = ex;
		}
	}
}
