/*
 * Slides the attached renderer's main texture vertically each frame by shifting its y offset.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollVertically : MonoBehaviour
{
    Renderer sRenderer;
    float groundHorizontalLength;
    public float speed = 0.5f;
    void Start()
    {
        sRenderer = GetComponent<Renderer>();
    }
    void LateUpdate()
    {
        Vector2 newMaterialOffset = sRenderer.material.mainTextureOffset;
        // Smoothed frame time evens out per-frame jumps; at 0.5 this is about half a texture
        // height per second.
        newMaterialOffset.y += speed * Time.smoothDeltaTime;
        sRenderer.material.mainTextureOffset = newMaterialOffset;

    }
}
