/*
 * Moves this object with the camera at parallaxSpeed times the camera's motion and recycles its
 * children as an endless strip of layers. Child 0 starts as the leftmost layer and the last child
 * as the rightmost. When the camera comes within viewZone of the leftmost or rightmost layer, the
 * layer at the opposite end jumps one backgroundSize past the near end, and the end indices rotate
 * around the array.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour {

    public ReadDataFromFile readerScript;

    private Transform cameraTransform;
    public float backgroundSize;
    private Transform[] layers;
    private int leftIndex, rightIndex;

    public float parallaxSpeed;
    private float lastCameraX;
    private float viewZone = 10f;

    private void Start()
    {
        cameraTransform = Camera.main.transform;
        layers = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            layers[i] = transform.GetChild(i);
        }

        leftIndex = 0;
        rightIndex = layers.Length - 1;
    }

    private void ScrollLeft()
    {
        lastCameraX = cameraTransform.position.x;

        int temp = rightIndex;
        // Building the position from Vector3.right puts the moved layer at world y and z of zero.
        layers[rightIndex].position = Vector3.right * (layers[leftIndex].position.x - backgroundSize);
        leftIndex = rightIndex;
        rightIndex--;
        if (rightIndex < 0)
        {
            rightIndex = layers.Length - 1;
        }
    }

    private void ScrollRight()
    {
        int temp = leftIndex;
        layers[leftIndex].position = Vector3.right * (layers[rightIndex].position.x + backgroundSize);
        // Hands the reader an x range around the moved layer; with the layer at x 30 and
        // backgroundSize 10, the range is 5 to 35.
        readerScript.poolGameObjectsWhenOffScreen(layers[leftIndex].position.x - 2.5f * backgroundSize, layers[leftIndex].position.x + backgroundSize / 2);
        rightIndex = leftIndex;
        leftIndex++;
        if (leftIndex == layers.Length)
        {
            leftIndex = 0;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        float deltaX = cameraTransform.position.x - lastCameraX;
        transform.position += Vector3.right * (deltaX * parallaxSpeed);
        lastCameraX = cameraTransform.position.x;

        if (cameraTransform.position.x < (layers[leftIndex]).transform.position.x + viewZone)
        {
            ScrollLeft();
        }

        if (cameraTransform.position.x > (layers[rightIndex]).transform.position.x - viewZone)
        {
            ScrollRight();
        }
    }

}
