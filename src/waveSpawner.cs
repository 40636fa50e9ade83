/*
 * Spawns four waves of enemy penguins, 5, 10, 12 and 14 strong, with at most 4, 6, 8 or 10 alive
 * at once. Flocking calls AllDead when the team is empty. Once the wave has nothing left to spawn,
 * the next wave is announced and starts after five seconds, and clearing the fourth wins the game.
 */
using UnityEngine;

public class waveSpawner : MonoBehaviour
{
    int maxWaves = 4;
    int[] waveSizes = new int[] { 5, 10, 12, 14 };
    int[] waveConcurrent = new int[] { 4, 6, 8, 10 };
    int waveNo = 0;
    int leftInWave;

    public GameObject pingu;
    public GameObject pinguCare;
    public GameObject pinguPirate;
    public float nextSpawn;
    public GameState gameState;
    public Animator announcer;

    // Start is called before the first frame update
    void Start()
    {
        // The scene's pingu serves as a template for Instantiate, so it is hidden, and each copy
        // is reactivated.
        pingu.SetActive(false);
        nextSpawn = Time.time + 2;
        leftInWave = waveSizes[waveNo];
        announcer.SetTrigger("Wave1");
    }

    public void AllDead()
    {
        if (leftInWave == 0)
        {
            WaveDefeated();
        }
    }

    void WaveDefeated()
    {
        waveNo++;
        if (waveNo == maxWaves)
        {
            gameState.Win();
        }
        // Stopping here keeps waveNo from indexing past the four-entry arrays.
        if (waveNo >= maxWaves)
        {
            return;
        }
        switch (waveNo)
        {
            case 1: announcer.SetTrigger("Wave2"); break;
            case 2: announcer.SetTrigger("Wave3"); break;
            case 3: announcer.SetTrigger("Wave4"); break;
        }
        leftInWave = waveSizes[waveNo];
        nextSpawn = Time.time + 5.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time < nextSpawn)
        {
            return;
        }
        if (leftInWave < 1)
        {
            return;
        }

        GameObject[] gos = GameObject.FindGameObjectsWithTag("fighter");
        int count = 0;
        for (int i = 0; i < gos.Length; i++)
        {
            if (gos[i].GetComponent<Fight>().team == pingu.GetComponent<Fight>().team)
            {
                count++;
            }
        }
        if (count >= waveConcurrent[waveNo])
        {
            nextSpawn = Time.time + 1.0f;
            return;
        }

        leftInWave--;
        // The delay grows with the number of live enemies but is capped at 1 second. With none
        // alive it is 0, so the next penguin spawns on the following frame.
        nextSpawn = Time.time + Mathf.Min(1, Random.Range(0.5f, 2f) * count);

        var pin = pingu;
        // Values run 0 to 5: one in six spawns pinguCare, one in six pinguPirate, and the rest are
        // plain.
        switch(Random.Range(0, 6))
        {
            case 0: pin = pinguCare;break;
            case 1: pin = pinguPirate;break;
        }

        var guy = Object.Instantiate(pin);

        Vector2 where = new Vector2(Random.Range(-6.0f, 6.0f), 3);
        guy.GetComponent<Transform>().position = where;
        guy.tag = "fighter";
        guy.SetActive(true);
    }
}
