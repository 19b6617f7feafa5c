/*
 * Snaps this object back to its parent-relative origin whenever the linked EffectSettings raises
 * EffectDeactivated. The handler is subscribed in Start.
 */
using UnityEngine;

public class ResetPositionOnDiactivated : MonoBehaviour
{
    public EffectSettings EffectSettings;

    void Start()
    {
        EffectSettings.EffectDeactivated += EffectSettings_EffectDeactivated;
    }

    void EffectSettings_EffectDeactivated(object sender, System.EventArgs e)
    {
        transform.localPosition = Vector3.zero;
    }
}
