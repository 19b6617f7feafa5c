/*
 * Switches the assigned TheBlurEffect component on or off when EnableBlur or DisableBlur is
 * messaged.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour
{
    public MonoBehaviour TheBlurEffect;

    private void EnableBlur()
    {
        this.TheBlurEffect.enabled = true;
    }

    private void DisableBlur()
    {
        this.TheBlurEffect.enabled = false;
    }
}
