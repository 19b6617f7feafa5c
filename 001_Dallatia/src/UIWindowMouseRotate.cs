using UnityEngine;

public class UIWindowMouseRotate : MonoBehaviour
{

    public float StartedRotY;
    // Use this for initialization
    public void Awake()
    {
        // Stores the quaternion's y component, not a Euler angle in degrees.
        StartedRotY = transform.rotation.y;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.mousePosition.x > Screen.width / 2)
        {
        }
    }
}
