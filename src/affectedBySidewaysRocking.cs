using UnityEngine;

public class affectedBySidewaysRocking : MonoBehaviour
{
    RollingWaves rw;
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        // Expects exactly one RollingWaves in the scene.
        rw = (RollingWaves) GameObject.FindObjectOfType(typeof(RollingWaves));
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Force is added once per frame, so the total push grows with frame rate.
        rb.AddForce(rw.GetWaveForce());
    }
}
