/*
 * Records the y position on start and on each enable, then every frame restores it while leaving x
 * and z free.
 */
using UnityEngine;

/// <summary>
/// keeps the object height the same
/// </summary>
public class HeightUpdate : MonoBehaviour
{
    public float InitialHeight;

    void Start()
    {
        InitialHeight = transform.position.y;
    }

    void Update()
    {
        transform.position = new Vector3(transform.position.x, InitialHeight, transform.position.z);
    }


    void OnEnable()
    {
        InitialHeight = transform.position.y;
    }
}
