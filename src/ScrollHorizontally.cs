/*
 * Slides the attached renderer's main texture sideways each frame by shifting its x offset.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollHorizontally : MonoBehaviour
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
        // At speed 0.5 the offset gains about half a texture width per second.
        newMaterialOffset.x += speed * Time.smoothDeltaTime;
        sRenderer.material.mainTextureOffset = newMaterialOffset;

    }
}
