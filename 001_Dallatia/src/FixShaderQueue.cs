/*
 * Raises the render queue of this object's Renderer shared material by AddQueue. If there is no
 * Renderer, it raises the queue of the Projector's material instead, after a 0.1 second delay.
 */
using UnityEngine;

public class FixShaderQueue : MonoBehaviour
{
    public int AddQueue = 1;

    void Start()
    {
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().sharedMaterial.renderQueue += AddQueue;
        }
        else
        {
            Invoke("SetProjectorQueue",0.1f);
        }
    }

    void SetProjectorQueue()
    {
        GetComponent<Projector>().material.renderQueue += AddQueue;
    }

    void Update()
    {

    }
}
