/*
 * Drives a row of sprites as a loading bar. setSortingOrderBeforeSceneLoadingAnimation resets the
 * count, whitens every sprite and raises the sorting orders. Each lightNextTenPercent call then
 * tints the next sprite cyan, and setSortingOrderAfterSceneLoadingAnimation sends them all back to
 * order -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SliderSpritesManager : MonoBehaviour {

    private SpriteRenderer[] sprites;
    private int index;
    private SpriteRenderer thisSpriteRenderer;

    private Color spriteLightColor = Color.cyan;

    private void Awake()
    {
        sprites = gameObject.transform.GetComponentsInChildren<SpriteRenderer>();
        thisSpriteRenderer = GetComponent<SpriteRenderer>();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {

    }

    public void lightNextTenPercent()
    {
        // The index is not bounded: calling this more times than there are sprites throws
        // IndexOutOfRangeException.
        sprites[index++].color = spriteLightColor;
    }

    private void unlightChildSprites()
    {
        foreach(SpriteRenderer sprite in sprites)
        {
            sprite.color = Color.white;
        }
    }

    public void setSortingOrderBeforeSceneLoadingAnimation()
    {
        index = 0;
        unlightChildSprites();
        thisSpriteRenderer.sortingOrder = 6;

        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.sortingOrder = 7;
        }
    }

    public void setSortingOrderAfterSceneLoadingAnimation()
    {
        thisSpriteRenderer.sortingOrder = -1;

        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.sortingOrder = -1;
        }
    }

}
