/*
 * Each physics step moves the camera 20% of the way toward the ball's height, clamped to the range
 * given to SetBorders, with x fixed at 0 and z at -10.
 */
using UnityEngine;

public class CMapCameraController : MonoBehaviour {

	public static CMapCameraController instance;

    public Transform ballTransform;
    private Vector2 bordersRange;

    void Awake()
    {
        instance = this;
    }

    void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, new Vector3(0, Mathf.Clamp(ballTransform.position.y, bordersRange.y, bordersRange.x), -10), .2f);
    }

    public void SetBorders(float minCoordY, float maxCoordY)
    {
        bordersRange = new Vector2(maxCoordY, minCoordY);
    }
}
