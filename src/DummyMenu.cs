using UnityEngine;
using UnityEngine.SceneManagement;

public class DummyMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void StartGame()
    {
        // The scene must be in the build list under exactly this name.
        SceneManager.LoadScene("main");
    }

    public void Exit()
    {
        // Quitting has no effect while running inside the editor.
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
