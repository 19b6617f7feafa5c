/*
 * Rotates the object from mouse movement, but only on frames where the right mouse button is held.
 * The axes setting picks yaw and pitch together, yaw only, or pitch only. Pitch is summed in
 * rotationY and clamped, while yaw is read back from the current rotation. Start freezes any
 * Rigidbody's rotation so physics does not fight the mouse.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class RMBMouseLook : MonoBehaviour {
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    /// <summary>
    /// Pitch is kept here instead of read from localEulerAngles.x, which Unity reports as 0 to 360,
    /// so the -60..60 clamp works on a signed value.
    /// </summary>
    float rotationY = 0F;
    
    
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -60F;
    public float maximumY = 60F;

    void Update() {
        if (!Input.GetMouseButton(1)) return;
        
        if (axes == RotationAxes.MouseXAndY)
        {
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
            
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            
            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }
    
    void Start()
    {
        // Make the rigid body not change rotation
        if (transform.GetComponent<Rigidbody>())
            transform.GetComponent<Rigidbody>().freezeRotation = true;
        
    }
}
