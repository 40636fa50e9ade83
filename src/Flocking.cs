/*
 * Each frame, reports a loss when every bucket is empty. It then sums the positions and velocities
 * of this team's fighters for PenguinMovement's flocking rules, and tells the wave spawner when
 * none remain.
 */
using UnityEngine;

public class Flocking : MonoBehaviour
{
    public Rigidbody2D player;
    public Rigidbody2D[] buckets;
    public int team;

    public GameState gameLogic;

    // Summed positions and velocities of the team's fighters
    Vector2 pcj;
    Vector2 pvj;
    int n;

    public waveSpawner waver;

    // Start is called before the first frame update
    void Start()
    {

    }

    public Vector2 getPcj()
    {
        return pcj;
    }

    public Vector2 getPvj()
    {
        return pvj;
    }

    public int getMemberCount()
    {
        return n;
    }

    private void Update()
    {
        bool anyBuckets = false;
        foreach (Rigidbody2D b in buckets)
        {
            if (b.GetComponent<bucket>().Fishes() > 0)
            {
                anyBuckets = true;
            }
        }
        if (!anyBuckets)
        {
            gameLogic.Lose();
            return;
        }

        GameObject[] fighters = GameObject.FindGameObjectsWithTag("fighter");

        // The sums restart every frame, so they reflect only the fighters tagged at this moment.
        pcj = new Vector2();
        pvj = new Vector2();
        n = 0;
        for (int i = 0; i < fighters.Length; i++)
        {
            Rigidbody2D rb = fighters[i].GetComponent<Rigidbody2D>();

            Fight f = fighters[i].GetComponent<Fight>();
            if (f.team != team) continue;

            pcj += rb.position;
            pvj += rb.velocity;
            n++;
        }

        // This fires every frame while the team is empty; waveSpawner only advances when its
        // current wave has nothing left to spawn.
        if (n == 0)
        {
            waver.AllDead();
        }
    }
}
