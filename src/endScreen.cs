using UnityEngine;
using UnityEngine.SceneManagement;

public class endScreen : MonoBehaviour
{
    float outTime;
    // Start is called before the first frame update
    void Start()
    {
        // Keys are ignored for 2 seconds, so a key still held down does not skip the screen.
        outTime = Time.time + 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > outTime)
        {
            if (Input.anyKey)
            {
                SceneManager.LoadScene("menu");
            }
        }
    }
}
