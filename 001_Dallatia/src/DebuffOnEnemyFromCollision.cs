/*
 * When the linked EffectSettings reports a collision, this finds every collider on its LayerMask
 * within its EffectRadius of this object. It then attaches a fresh copy of Effect under each hit
 * object's first child Renderer.
 */
using UnityEngine;

public class DebuffOnEnemyFromCollision : MonoBehaviour
{
    public EffectSettings EffectSettings;
    public GameObject Effect;
    
    void Start () 
    {
        // The handler is attached in Start, so collisions raised before this component starts are
        // not seen.
        EffectSettings.CollisionEnter += EffectSettings_CollisionEnter;
    }

    void EffectSettings_CollisionEnter(object sender, CollisionInfo e)
    {
        if (Effect == null)
            return;

        var cols = Physics.OverlapSphere(transform.position, EffectSettings.EffectRadius, EffectSettings.LayerMask);
        foreach (var col in cols)
        {
            var hitTransform = col.transform;
            var hitRender = hitTransform.GetComponentInChildren<Renderer>();
            var fx = GameObject.Instantiate(Effect) as GameObject;
            // Parenting to the renderer's transform and then zeroing localPosition makes the copy
            // sit on that renderer and follow it.
            fx.transform.parent = hitRender.transform;
            fx.transform.localPosition = Vector3.zero;
            fx.GetComponent<AddMaterialOnHit>().UpdateMaterial(col.transform);
        }
    }
    
    void Update () {
    }
}
