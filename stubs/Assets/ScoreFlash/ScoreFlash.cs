// Stand-in for Score Flash (narayana games): Push shows the message, here through the log, with its colour.
using UnityEngine;

public class ScoreFlash : MonoBehaviour
{
	public static void Push(string message, Color color)
	{
		Debug.Log("ScoreFlash " + color + ": " + message);
	}
}
