using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading overlay, kept across scenes. StartLoading shows it, StopLoading hides it;
/// PutCertainLoadingText changes the status line while loading, PutCertainText shows a message on
/// the overlay (the loading animation stops, e.g. for a connection error).
/// </summary>
public class Loading : MonoBehaviour {

	public static Loading LoadingScreen;
	public GameObject LoadingPanel;
	public GameObject LoadingAnimation;
	public Text LoadingText;
	public GameObject RestartPanel;
	public string DefaultText = "Loading...";

	void Awake () {
		if (LoadingScreen != null && LoadingScreen != this) {
			Destroy (gameObject);
			return;
		}
		LoadingScreen = this;
		DontDestroyOnLoad (gameObject);
	}

	public void StartLoading () {
		Show (DefaultText, Color.white, true);
	}

	public void StopLoading () {
		if (LoadingPanel)
			LoadingPanel.SetActive (false);
	}

	public void PutCertainLoadingText (string text, Color color) {
		Show (text, color, true);
	}

	public void PutCertainText (string text, Color color) {
		Show (text, color, false);
		if (RestartPanel)
			RestartPanel.SetActive (true);
	}

	void Show (string text, Color color, bool animating) {
		if (LoadingPanel)
			LoadingPanel.SetActive (true);
		if (LoadingAnimation)
			LoadingAnimation.SetActive (animating);
		if (LoadingText) {
			LoadingText.text = text;
			LoadingText.color = color;
		}
	}
}
