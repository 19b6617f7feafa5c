/*
 * Fades a model out through a dissolve shader. MaterialChangeDissolve puts every renderer under
 * this object onto the dissolve shader and starts the fade. Update then lowers _DissolvePower by a
 * fixed step each frame and pushes it to all of them until it reaches zero. Start must run first,
 * since it fills MaterialsAll.
 */
using UnityEngine;

//this scripts needs more frames and is meant for dissolve on one model

public class DissolveCall : MonoBehaviour {

    public float DissolvePowerFloat = 0;
    public bool SwitchIsOn;

    public Transform[] MaterialsAll;

    public void DissolveIsOn()
    {
        SwitchIsOn = true;
        GetComponent<Renderer>().material.SetFloat("_DissolvePower", DissolvePowerFloat);
    }

    public void DissolveIsOff()
    {
        SwitchIsOn = false;
        
    }

    void Start()
    {
         // GetComponentsInChildren includes this object's own Transform, so its own renderer is
         // covered too.
         MaterialsAll = gameObject.GetComponentsInChildren<Transform>();

    }

    public void MaterialChangeDissolve()
    {
        for (int i = 0; i < MaterialsAll.Length; i++)
        {
            if (MaterialsAll[i].GetComponent<Renderer>())
            {
                MaterialsAll[i].GetComponent<Renderer>().material.shader = Shader.Find("CBG/Dissolve/DissolveDiffuse");
                MaterialsAll[i].GetComponent<Renderer>().material.SetFloat("_DissolvePower", DissolvePowerFloat);
            }
        }
        SwitchIsOn = true;
    }


    void Update()
    {
        if (SwitchIsOn && DissolvePowerFloat >0)
        {
            // Starting from 1, this takes about 10,000 frames to reach 0.
            DissolvePowerFloat -= 0.0001f;

            for (int i = 0; i < MaterialsAll.Length; i++)
            {
                if (MaterialsAll[i].GetComponent<Renderer>())
                {
                    MaterialsAll[i].GetComponent<Renderer>().material.shader = Shader.Find("CBG/Dissolve/DissolveDiffuse");
                    MaterialsAll[i].GetComponent<Renderer>().material.SetFloat("_DissolvePower", DissolvePowerFloat);
                }
            }

        }

    }

}
