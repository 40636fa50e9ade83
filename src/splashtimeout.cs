using UnityEngine;
using UnityEngine.SceneManagement;


public class splashtimeout : MonoBehaviour
{
    float outTime;
    // Start is called before the first frame update
    void Start()
    {
        // Moves on to the menu 3 seconds after this screen starts.
        outTime = Time.time + 3;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > outTime)
        {
            SceneManager.LoadScene("menu");
        }
    }
}
