using UnityEngine;

/// <summary>
/// Pulls this body toward the neighbor's start distance, like a spring. A stretched link gives a
/// positive pull; a compressed one gives a negative push.
/// </summary>
public class DistanceJoint3D : MonoBehaviour
{
    public float springAmt = 15f;
    Rigidbody rb;
    public Transform neighbor;
    float targetDistance;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        targetDistance = Vector3.Distance(transform.position, neighbor.position);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 delta = neighbor.position - transform.position;
        float currentDistance = delta.magnitude;

        float displacement = currentDistance - targetDistance;

        // With springAmt 15 and a 0.2 stretch, the acceleration is 3 along the direction to the
        // neighbor.
        Vector3 force = springAmt * displacement * delta.normalized;
        rb.AddForce(force, ForceMode.Acceleration);
    }
}
