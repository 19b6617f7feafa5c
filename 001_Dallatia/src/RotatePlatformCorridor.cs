using UnityEngine;

public class RotatePlatformCorridor : MonoBehaviour
{

    public Vector3[] RotPositions;
    // Use this for initialization
    void Start()
    {
        // The index is drawn from 0 to 3, so RotPositions needs at least four entries.
        iTween.RotateTo(gameObject, RotPositions[UnityEngine.Random.Range(0,4)], 3.0f);
    }

    // Update is called once per frame
    void Update() {

    }
}
