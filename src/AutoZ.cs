using UnityEngine;

public class AutoZ : MonoBehaviour
{
    private Transform t;

    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Sets z from y, so depth order follows height on screen.
        t.position = new Vector3(t.position.x, t.position.y, t.position.y);
    }
}
