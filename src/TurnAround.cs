using UnityEngine;

public class TurnAround : MonoBehaviour
{
    public Transform point;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!point)
        {
            point = GameObject.FindGameObjectWithTag("Car")?.transform;
        }
        if (point)
        {
            // This orbits the car around the world vertical axis at 20 degrees per second, making
            // one full circle every 18 seconds.
            transform.RotateAround(point.position, Vector3.up, 20 * Time.deltaTime);
        }
    }
}
