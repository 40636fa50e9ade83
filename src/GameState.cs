/*
 * Holds the end-of-game timers and the shared sword sound. Lose or Win starts a five-second
 * countdown, and Update loads the matching scene once it passes, or the menu on Escape or Q.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameState : MonoBehaviour
{
    float loseTimeout;
    float winTimeout;
    float spangTimeout;
    AudioSource[] swords;
    // Start is called before the first frame update
    void Start()
    {
        swords = GetComponents<AudioSource>();
    }

    public void Spang()
    {
        // Limits clashes to one sound per 0.2 seconds, since every attacking fighter calls this
        // each frame.
        if (Time.time < spangTimeout)
        {
            return;
        }
        spangTimeout = Time.time + 0.2f;

        AudioSource sword = swords[Random.Range(0, swords.Length)];
        sword.pitch = 0.8f + Random.value * 0.4f;
        sword.Play();
    }

    public void Lose()
    {
        // Zero means no countdown yet, so repeated calls keep the first deadline.
        if (loseTimeout != 0)
        {
            return;
        }
        loseTimeout = Time.time + 5;
    }

    public void Win()
    {
        if (winTimeout != 0)
        {
            return;
        }
        winTimeout = Time.time + 5;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q))
        {
            SceneManager.LoadScene("menu");
        }
        if (loseTimeout!=0 && Time.time > loseTimeout)
        {
            SceneManager.LoadScene("lose");
        }
        if (winTimeout != 0 && Time.time > winTimeout)
        {
            SceneManager.LoadScene("win");
        }
    }
}
