/*
 * Moves the player from the Horizontal and Vertical axes at up to 3 units per second, driving the
 * walking animation, until its Fight reports death.
 */
using UnityEngine;
public class PlayerMovement : MonoBehaviour
{
    private Rigidbody2D rb;
    private Animator a;
    private Fight f;
    private float moveSpeed = 3;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        a = GetComponent<Animator>();
        f = GetComponent<Fight>();
    }

    private void Update()
    {
        if (f.IsDead())
        {
            return;
        }
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");

        rb.velocity = new Vector2(x * moveSpeed, y * moveSpeed);
        a.SetBool("walking", rb.velocity.magnitude > 0.1);
        // Diagonal input (1,1) gives a speed of about 4.24, which is clamped back to 3.
        rb.velocity = Vector2.ClampMagnitude(rb.velocity, moveSpeed);

    }
}
