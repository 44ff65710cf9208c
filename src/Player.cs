using UnityEngine;

/// <summary>
/// A player of the see-saw game: spins about its x axis while held, is thrown up by the ramp and
/// lands on it.
/// </summary>
public class Player : MonoBehaviour
{
    public float rotationTorque;
    private Rigidbody rb;
    private bool isRotating;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        // Moves only up and down and turns only about x, until GameOver frees the body.
        rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ
                       | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    }

    void FixedUpdate()
    {
        if (isRotating)
        {
            rb.angularVelocity = new Vector3(rotationTorque, 0, 0);
        }
    }

    /// <summary>
    /// True spins the player by rotationTorque until false stops the spin.
    /// </summary>
    public void Rotate(bool rotate)
    {
        isRotating = rotate;
        if (!rotate)
        {
            rb.angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Stops the spin at once, just before the player lands.
    /// </summary>
    public void Break()
    {
        Rotate(false);
    }

    public void Land()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    public void Jump(float force)
    {
        rb.AddForce(Vector3.up * force, ForceMode.Impulse);
    }

    /// <summary>
    /// The vertical velocity: below zero while falling.
    /// </summary>
    public float GetVelocity()
    {
        return rb.velocity.y;
    }
}
