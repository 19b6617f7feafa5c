/*
 * Runs a temporary event camera that starts near a target object and glides back to the player
 * camera's position, then hands control back. Awake publishes the instance through the static
 * CameraController field and Start looks up the player camera. InitialPos must run before
 * StartDungeonMovement, because that method reads the object InitialPos stores. Each movement
 * method first calls EnableEventCam to freeze the player, hide the UI and minimap, and swap
 * cameras. iTween's oncomplete callback then calls DisableEventCam to undo those steps. Update
 * keeps this camera's field of view equal to the player camera's.
 */
using UnityEngine;
public class EventCameraController : MonoBehaviour
{
    public Camera PlayerCamera;

    public float SpeedMovement;

    public Vector3 PosOffsetFromInitialSpawn;

    public iTween.EaseType EaseTypeCamera;

    /// <summary>
    /// Assigned in Awake, so it holds the most recently awoken instance; other scripts reach the
    /// event camera through it.
    /// </summary>
    public static EventCameraController CameraController;

    public bool AutoRotate;

    private GameObject InitialObjPlayer;

    private void Awake()
    {
        CameraController = this;
    }

    private void Start()
    {
        PlayerCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    public void InitialPos(GameObject TargetOBJ)
    {
        // Example: a target at (10, 0, 5) with offset (0, 3, -4) places this object at (10, 3, 1).
        // The target is stored for StartDungeonMovement.
        base.transform.position = new Vector3(TargetOBJ.transform.position.x + PosOffsetFromInitialSpawn.x, TargetOBJ.transform.position.y + PosOffsetFromInitialSpawn.y, TargetOBJ.transform.position.z + PosOffsetFromInitialSpawn.z);
        InitialObjPlayer = TargetOBJ;
    }

    public void CustomDungeonMovement(GameObject TargetOBJ)
    {
        EnableEventCam();
        // The player camera's pose is captured before anything moves and becomes the end point of
        // the glide.
        Vector3 position = PlayerCamera.gameObject.transform.position;
        Vector3 eulerAngles = PlayerCamera.gameObject.transform.eulerAngles;
        base.transform.position = new Vector3(TargetOBJ.transform.position.x + PosOffsetFromInitialSpawn.x, TargetOBJ.transform.position.y + PosOffsetFromInitialSpawn.y, TargetOBJ.transform.position.z + PosOffsetFromInitialSpawn.z);
        if (AutoRotate)
        {
            // With AutoRotate, iTween's looktarget keeps the camera facing the target during the
            // move, so no separate rotation tween runs.
            base.gameObject.transform.LookAt(TargetOBJ.transform);
            iTween.MoveTo(base.gameObject, iTween.Hash("position", position, "speed", SpeedMovement, "oncomplete", "DisableEventCam", "oncompletetarget", base.gameObject, "looktarget", TargetOBJ.transform, "easetype", EaseTypeCamera));
        }
        else
        {
            base.gameObject.transform.LookAt(TargetOBJ.transform);
            iTween.MoveTo(base.gameObject, iTween.Hash("position", position, "speed", SpeedMovement, "oncomplete", "DisableEventCam", "oncompletetarget", base.gameObject, "easetype", EaseTypeCamera));
            // The move and rotate tweens use the same speed, and both end by calling
            // DisableEventCam. That method only sets movement and active states, so a second call
            // gives the same result.
            iTween.RotateTo(base.gameObject, iTween.Hash("rotation", eulerAngles, "speed", SpeedMovement, "oncomplete", "DisableEventCam", "oncompletetarget", base.gameObject, "easetype", EaseTypeCamera));
        }
    }

    public void StartDungeonMovement()
    {
        EnableEventCam();
        Vector3 position = PlayerCamera.gameObject.transform.position;
        Vector3 eulerAngles = PlayerCamera.gameObject.transform.eulerAngles;

        // Reads the object stored by InitialPos, so InitialPos must have been called first.
        base.transform.position = new Vector3(InitialObjPlayer.transform.position.x + PosOffsetFromInitialSpawn.x, InitialObjPlayer.transform.position.y + PosOffsetFromInitialSpawn.y, InitialObjPlayer.transform.position.z + PosOffsetFromInitialSpawn.z);
        if (AutoRotate)
        {
            base.gameObject.transform.LookAt(InitialObjPlayer.transform);
            iTween.MoveTo(base.gameObject, iTween.Hash("position", position, "speed", SpeedMovement, "oncomplete", "DisableEventCam", "oncompletetarget", base.gameObject, "looktarget", InitialObjPlayer.transform, "easetype", EaseTypeCamera));
        }
        else
        {
            base.gameObject.transform.LookAt(InitialObjPlayer.transform);
            iTween.MoveTo(base.gameObject, iTween.Hash("position", position, "speed", SpeedMovement, "oncomplete", "DisableEventCam", "oncompletetarget", base.gameObject, "easetype", EaseTypeCamera));
            iTween.RotateTo(base.gameObject, iTween.Hash("rotation", eulerAngles, "speed", SpeedMovement, "oncomplete", "DisableEventCam", "oncompletetarget", base.gameObject, "easetype", EaseTypeCamera));
        }
    }

    public void EnableEventCam()
    {
        PlayerScript.LocalPlayerScript.ChangeMove(false);
        PlayerUI.TheLocalUi.transform.parent.parent.gameObject.SetActive(false);
        ZenreLorMap.TheMiniMap.MinimapoBJ.SetActive(false);

        PlayerCamera.enabled = false;
        // The player camera is switched off before this camera is switched on, so rendering passes
        // from one to the other.
        GetComponent<Camera>().enabled = true;
    }

    public void DisableEventCam()
    {
        PlayerScript.LocalPlayerScript.ChangeMove(true);
        PlayerUI.TheLocalUi.transform.parent.parent.gameObject.SetActive(true);
        // The minimap comes back only while the world map is closed.
        if (!ZenreLorMap.TheMiniMap.WorldMap.activeSelf)
        {
            ZenreLorMap.TheMiniMap.MinimapoBJ.SetActive(true);
        }
        PlayerCamera.enabled = true;
        GetComponent<Camera>().enabled = false;
    }

    private void Update()
    {
        if ((Object)PlayerCamera != (Object)null)
        {

            // Copied every frame so the event camera matches the player's zoom, and the hand-off
            // back shows no change in view width.
            GetComponent<Camera>().fieldOfView = PlayerCamera.fieldOfView;
        }
    }
}
