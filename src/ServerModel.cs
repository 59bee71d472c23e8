using UnityEngine;

/// <summary>
/// Test sender. It moves toward the point under the mouse on the y = 0 plane, then sends its
/// position at random intervals with random delay to simulate lag.
/// </summary>
public class ServerModel : MonoBehaviour
{

    // These parameters are adjustable in the Inspector
    public float MinTimeBetweenUpdates = 0.1f;
    public float MaxTimeBetweenUpdates = 0.5f;
    public float MinLatency = 0.1f;
    public float MaxLatency = 0.2f;

    private float _nextUpdateTime = 0;
    public ClientModel _client;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Generate a plane that intersects the transform's position
        Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The distance along the ray to y = 0. For example, a camera at y 10 with ray direction y
        // -0.5 gives 20.
        float pointOnCam = Camera.main.transform.position.y / -camRay.direction.y;

        // Get the point that is clicked
        Vector3 hitPoint = Camera.main.transform.position + (camRay.direction * (pointOnCam));

        // Move our position a step closer to the target.
        var distance = hitPoint - transform.position;
        // Each step moves at most 0.2 units, and a
        // length of 0 would make dir NaN.
        var length = distance.magnitude;
        var dir = distance / length;
        if (length > 0.2f) { transform.position = transform.position + (dir * 0.2f); }
        transform.rotation = Quaternion.LookRotation(dir, Vector3.up);

        // Sends updates at random times to simulate lag
        if (Time.time > _nextUpdateTime)
        {
            // _nextUpdateTime advances from its old value, not from Time.time, so missed intervals
            // cause catch-up sends on consecutive steps.
            _nextUpdateTime += UnityEngine.Random.Range(MinTimeBetweenUpdates, MaxTimeBetweenUpdates);
            _client.Sync(transform.position, transform.rotation, UnityEngine.Random.Range(MinLatency, MaxLatency));
        }


    }
}
