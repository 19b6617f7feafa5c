/*
 * Each time this object is enabled, it casts a ray straight down from the position recorded in
 * Awake. It then places itself offset units along the surface normal, measured from
 * offsetGameObject if one is set, or otherwise from the hit point.
 */
using UnityEngine;

public class OffsetOnNormal : MonoBehaviour {

    public GameObject offsetGameObject;
    public float offset = 1f;
    
    private Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.position;
    }

    void OnEnable()
    {
        RaycastHit hit;
        Physics.Raycast(startPosition, Vector3.down, out hit);
        if (offsetGameObject != null)
        {
            transform.position = offsetGameObject.transform.position + hit.normal*offset;
        }
        else
        {
            transform.position = hit.point + hit.normal*offset;
        }
    }
    
    void Update () {
    }
}
