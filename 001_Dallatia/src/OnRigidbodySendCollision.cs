/*
 * At Start this walks up the parent chain until an ancestor has an EffectSettings somewhere among
 * its children. It then forwards every physics collision to that EffectSettings as a new, empty
 * CollisionInfo.
 */
using UnityEngine;

public class OnRigidbodySendCollision : MonoBehaviour {

    private EffectSettings effectSettings;
    
    void GetEffectSettingsComponent(Transform tr)
    {
        var parent = tr.parent;
        if (parent != null)
        {
            effectSettings = parent.GetComponentInChildren<EffectSettings>();
            if (effectSettings == null)
            {
                // The search recurses one level higher each time, and it stops at the root with
                // effectSettings left null.
                GetEffectSettingsComponent(parent.transform);
            }
        }
    }

    void Start () 
    {
        GetEffectSettingsComponent(transform);
    }

    void OnCollisionEnter(Collision collision)
    {
        effectSettings.OnCollisionHandler(new CollisionInfo());
    }
}
