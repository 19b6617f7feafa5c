/*
 * Awake builds two lists of width–height pairs from the screen's supported modes and places a
 * cursor on the current window size in each. The Next and Previous methods move one of those
 * cursors through the shared Step helper. SetCertainResolution applies a chosen size, and a
 * Vector2.zero from Step can be passed straight to it, because it ignores that value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Steps through the screen resolutions. Fullscreen offers every resolution the screen supports;
/// windowed offers those smaller than the screen. Stepping past either end gives Vector2.zero.
/// </summary>
public class ResolutionManager : MonoBehaviour {

	public int curscreenRes;
	public List<Vector2> FullscreenResolutions = new List<Vector2>();
	public List<Vector2> WindowedResolutions = new List<Vector2>();
	int curWindowedRes;

	void Awake () {
		foreach (Resolution res in Screen.resolutions) {
			Vector2 size = new Vector2(res.width, res.height);
			// Screen.resolutions can list one size several times with different refresh rates, so
			// repeats are skipped for both lists and only the first is kept.
			if (FullscreenResolutions.Contains (size))
				continue;
			FullscreenResolutions.Add (size);
			if (res.width < Screen.currentResolution.width && res.height < Screen.currentResolution.height)
				WindowedResolutions.Add (size);
		}
		// A window size missing from a list gives IndexOf -1, and Max turns that into 0, so
		// stepping starts from the first entry.
		curscreenRes = Mathf.Max (0, FullscreenResolutions.IndexOf (CurrentResolution ()));
		curWindowedRes = Mathf.Max (0, WindowedResolutions.IndexOf (CurrentResolution ()));
	}

	public Vector2 CurrentResolution () {
		return new Vector2(Screen.width, Screen.height);
	}

	public Vector2 NextFullScreenResolution () {
		return Step (FullscreenResolutions, ref curscreenRes, 1);
	}

	public Vector2 PreviousFullScreenResolution () {
		return Step (FullscreenResolutions, ref curscreenRes, -1);
	}

	public Vector2 NextWindowedScreenResolution () {
		return Step (WindowedResolutions, ref curWindowedRes, 1);
	}

	public Vector2 PreviousWindowedScreenResolution () {
		return Step (WindowedResolutions, ref curWindowedRes, -1);
	}

	public void SetCertainResolution (Vector2 resolution, bool fullscreen) {
		if (resolution == Vector2.zero)
			return;
		Screen.SetResolution ((int)resolution.x, (int)resolution.y, fullscreen);
		// Only the fullscreen cursor is realigned. The windowed cursor keeps its position, and a
		// size not in the fullscreen list leaves both cursors unchanged.
		if (FullscreenResolutions.Contains (resolution))
			curscreenRes = FullscreenResolutions.IndexOf (resolution);
	}

	/// <summary>
	/// The cursor moves only when the target index is in range, so a rejected step keeps the
	/// current index.
	/// </summary>
	Vector2 Step (List<Vector2> list, ref int index, int direction) {
		int next = index + direction;
		if (next < 0 || next >= list.Count)
			return Vector2.zero;
		index = next;
		return list[index];
	}
}
