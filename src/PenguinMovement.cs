/*
 * Steers an enemy penguin by adding six velocity rules: cohesion and alignment from Flocking's
 * team sums, separation from nearby teammates, chasing the player, heading for the nearest bucket
 * with fish, and keeping away from the player. Every 3 or 4 seconds it picks a mood that switches
 * the chase and bucket rules on or off. Reaching a stocked bucket steals a fish and makes it run
 * off. Touching the escape zone then makes it jump, and it is destroyed five seconds later.
 */
using UnityEngine;

public class PenguinMovement : MonoBehaviour
{
    private Animator a;

    Rigidbody2D rb;
    public float maxSpeed = 1.2f;
    float rule1Speed = 1.5f;
    float rule2Speed = 1f;
    float rule3Speed = 1f;
    float rule4Speed = 3f;
    float rule5Speed = 3f;
    float rule6Speed = 5f;
    float rule6SpeedBattle = 0.2f;
    float personalSpace = 2f;
    float dangerSpace = 6f;
    float stealDistance = 0.8f;
    public Flocking flocking;
    public Collider2D escapeZone;
    public Animator playerAnim;
    bool battlePlayer;
    bool stealFish;
    bool isRunningAwayWithFish;
    bool jumpedOff;
    float destroyAt;

    // Start is called before the first frame update
    void Start()
    {
        a = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    private Vector2 Rule1()
    {
        int n = flocking.getMemberCount();

        if (n <= 1)
        {
            return new Vector2();
        }
        // Removing this penguin from the team sum and dividing by n-1 gives the other members'
        // centre. Subtracting the position again gives a vector toward that centre. An n of 0 or 1
        // means there are no others.
        return (((flocking.getPcj() - rb.position) / (n-1)) - rb.position) * rule1Speed;
    }

    private Vector2 Rule2()
    {
        Vector2 v = new Vector2();
        GameObject[] fighters = GameObject.FindGameObjectsWithTag("fighter");
        foreach (GameObject o in fighters)
        {
            if (o == gameObject) continue;
            Fight p = GetComponent<Fight>();
            Fight fo = o.GetComponent<Fight>();
            if (p.team != fo.team) continue;
            Rigidbody2D r = o.GetComponent<Rigidbody2D>();
            float d = Vector2.Distance(r.position, rb.position);
            if (d < personalSpace)
            {
                Vector2 away = rb.position - r.position;
                float w = personalSpace - d;
                v += away.normalized * w;
            }
        }
        return v * rule2Speed;
    }

    private Vector2 Rule3()
    {
        int n = flocking.getMemberCount();

        if (n <= 1)
        {
            return new Vector2();
        }
        // Average velocity of the other members, using the same n-1 scheme as Rule1.
        return ((flocking.getPvj() - rb.velocity) / (n-1)) * rule3Speed;
    }

    private Vector2 Rule4()
    {
        if (!battlePlayer)
        {
            return Vector2.zero;
        }

        return (flocking.player.position - rb.position) * rule4Speed;
    }

    private Vector2 Rule5()
    {
        if (!stealFish)
        {
            return Vector2.zero;
        }

        Vector2 target = Vector2.zero;

        for (int i = 0; i < flocking.buckets.Length; i++)
        {
            var b = flocking.buckets[i];
            bucket buck = b.gameObject.GetComponent<bucket>();
            if (buck.Fishes() < 1)
            {
                continue;
            }
            Vector2 tryMe = b.position - rb.position;
            // Zero marks "no bucket yet"; the shortest offset to a bucket holding at least one
            // fish wins.
            if (target == Vector2.zero || tryMe.magnitude < target.magnitude)
            {
                target = tryMe;
            }
        }
        return target * rule5Speed;
    }

    private Vector2 Rule6()
    {
        Vector2 v = new Vector2();
        var dist = Vector2.Distance(flocking.player.position, rb.position);
        if (dist < dangerSpace)
        {
            Vector2 away = rb.position - flocking.player.position;
            float w = dangerSpace - dist;
            v = away.normalized * w;
        }
        // While battling, fleeing is scaled down from 5 to 0.2, so the chase rule dominates.
        if (battlePlayer)
        {
            return v * rule6SpeedBattle;
        }
        else
        {
            return v * rule6Speed;
        }
    }

    private void stealIfClose()
    {
        if (!stealFish)
        {
            return;
        }
        if (isRunningAwayWithFish)
        {
            return;
        }
        for (int i = 0; i < flocking.buckets.Length; i++)
        {
            var b = flocking.buckets[i];
            if (Vector2.Distance(rb.position, b.position) < stealDistance)
            {
                bucket buck = b.gameObject.GetComponent<bucket>();
                if (buck.Fishes() < 1)
                {
                    continue;
                }
                buck.LoseFish();
                // Resetting first lets the trigger fire again even if an earlier one is still
                // pending.
                playerAnim.ResetTrigger("angry");
                playerAnim.SetTrigger("angry");
                isRunningAwayWithFish = true;
                // Untagging takes the thief out of combat, the flock sums and the wave count.
                gameObject.tag = "Untagged";
                a.SetBool("runningaway", true);
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (!isRunningAwayWithFish)
        {
            return;
        }
        if (jumpedOff)
        {
            return;
        }
        if (other.gameObject.tag == "escapeZone")
        {
            a.SetTrigger("jump");
            destroyAt = Time.time + 5;
            jumpedOff = true;
        }
    }

    float nextBehaviorChange;

    // Update is called once per frame
    void Update()
    {
        if (jumpedOff && Time.time > destroyAt)
        {
            Destroy(gameObject);
            return;
        }
        if (isRunningAwayWithFish)
        {
            // A fleeing penguin drifts upward at 4 with a sideways sway of up to 5, skipping the
            // rules and the speed clamp.
            rb.velocity = new Vector2(Mathf.Sin(Time.time) * 5, 4);
            return;
        }
        if (GetComponent<Fight>().dead)
        {
            return;
        }
        stealIfClose();
        if (nextBehaviorChange < Time.time)
        {
            // The int overload excludes its upper bound, so the delay is 3 or 4 seconds. The
            // values 0 to 8 give stealing 3/9, plain flocking 1/9 and battle 5/9 of the time.
            nextBehaviorChange = Time.time + Random.Range(3, 5);
            switch (Random.Range(0, 9))
            {
                case 0:
                case 1:
                case 2:
                    battlePlayer = false;
                    stealFish = true;
                    break;
                case 3:
                    battlePlayer = false;
                    stealFish = false;
                    break;
                default:
                    battlePlayer = true;
                    stealFish = false;
                    break;
            }
        }
        Vector2 v = Rule1() + Rule2() + Rule3() + Rule4() + Rule5() + Rule6();
        // Clamping to maxSpeed (1.2) keeps the sum of the strong rules from launching the penguin.
        v = Vector2.ClampMagnitude(v, maxSpeed);
        
        rb.velocity = Vector2.ClampMagnitude(v, maxSpeed);
    }
}
