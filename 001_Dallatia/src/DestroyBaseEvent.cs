/*
 * Keeps a list of game objects and a started flag, and each frame, once the flag is set, checks
 * every listed object for a Health component whose CurHealth is zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyBaseEvent : MonoBehaviour
{
    List<GameObject> ThingsToDestroy = new List<GameObject>();
    bool EventStarted = false;

   

    void Start ()
    {
	
	}
	
	void Update ()
    {
        if (!EventStarted)
            return;
        for (int i = 0; i < ThingsToDestroy.Count; i++)
        {
           if (ThingsToDestroy[i].GetComponent<Health>() && ThingsToDestroy[i].GetComponent<Health>().CurHealth == 0)
            {
            }
        }


    }


}
