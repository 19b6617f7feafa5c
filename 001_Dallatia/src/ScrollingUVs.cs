/*
 * Each frame adds uvAnimationRate times frame time to an offset, even while the renderer is
 * disabled, and applies it to one material's named texture only when enabled.
 */
using UnityEngine;


[RequireComponent(typeof(Renderer))]
public class ScrollingUVs : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        uvOffset += uvAnimationRate * Time.deltaTime;
        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
