using UnityEngine;

public class showcasecam : MonoBehaviour
{
    public Transform rotationPoint;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Orbits the rotation point about world up at 20 degrees per second, independent of frame
        // rate.
        this.transform.RotateAround(rotationPoint.position, Vector3.up, 20 * Time.deltaTime);
    }
}
