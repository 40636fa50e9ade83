/*
 * Runs melee for one fighter: each frame it drains the guard of every fighter-tagged enemy within
 * reach through LoseGuard and aims the sword at the last one found. Guard regenerates after a
 * hit-free spell and shows on a child GuardDisplay. At zero the object drops its tag, triggers its
 * die animation and is destroyed five seconds later.
 */
using UnityEngine;

public class Fight : MonoBehaviour
{
    public int strength = 2;
    public int regen = 1;
    int guard = 1000;
    float reach = 1f;

    public int team;
    Rigidbody2D rb;
    public bool dead;
    float removeAt;
    /// <summary>
    /// Frames since the last hit.
    /// </summary>
    int hitlessTicks;
    GuardDisplay guardDisplay;

    public Transform swordRoot;
    public SpriteRenderer swordSprite;

    public bool deadIsLoss;
    public GameState gameState;
    Animator a;
    AudioSource dieSound;

    // Start is called before the first frame update
    void Start()
    {
        dieSound = GetComponent<AudioSource>();
        dead = false;
        rb = GetComponent<Rigidbody2D>();
        a = GetComponent<Animator>();
        guardDisplay = GetComponentInChildren<GuardDisplay>();
    }

    public bool IsDead()
    {
        return dead;
    }

    // Update is called once per frame
    void Update()
    {
        hitlessTicks++;

        if (guardDisplay != null)
        {
            // Converts guard to percent: guard 500 gives 50, which GuardDisplay shows as a
            // half-width bar.
            guardDisplay.update(0.1f  * guard);
        }

        if (dead)
        {
            if (removeAt < Time.time)
            {
                Destroy(gameObject);
            }
            return;
        }
        // Untagged objects, such as penguins fleeing with a fish, neither attack nor regenerate.
        if (gameObject.tag != "fighter")
        {
            return;
        }
        Vector2 target = Vector2.zero;
        GameObject[] fighters = GameObject.FindGameObjectsWithTag("fighter");
        foreach (GameObject fighter in fighters)
        {
            if (fighter == gameObject) continue;
            if (fighter.GetComponent<Fight>().team == this.team) continue;
            Vector2 other = fighter.GetComponent<Rigidbody2D>().position;
            float d = Vector2.Distance(other, rb.position);
            if (d > reach)
            {
                continue;
            }
            target = other;
            fighter.GetComponent<Fight>().LoseGuard(strength);
        }
        // A zero target means no enemy was in reach this frame.
        if (target == Vector2.zero)
        {
            swordRoot.gameObject.SetActive(false);
        }
        else
        {
            swordRoot.gameObject.SetActive(true);
            gameState.Spang();
            if (swordRoot != null)
            {
                Vector2 dir = target - rb.position;
                // Vector2.Angle is unsigned, so upward directions are negated and then wrapped
                // into 0 to 360. Straight up gives -90, wrapped to 270, which lies between 200 and
                // 340, so z is -0.5. Pointing right gives 180, which flips the sprite.
                float angle = Vector2.Angle(Vector2.left, dir);
                if (dir.y > 0) angle *= -1;
                swordRoot.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
                for (; angle > 360; angle -= 360) ;
                for (; angle < 0; angle += 360) ;
                swordRoot.localPosition = new Vector3(swordRoot.localPosition.x, swordRoot.localPosition.y, (angle<340 && angle>200)?-0.5f:0.5f);
                if (swordSprite != null)
                {
                    swordSprite.flipX = (angle > 90 && angle < 270);
                }
            }
        }
        // Regen needs more than 10 frames without a hit, and the cap keeps guard at 1000 or below.
        if (hitlessTicks > 10)
        {
            guard += regen;
        }
        guard = Mathf.Min(1000, guard);
    }

    public void LoseGuard(int strength)
    {
        hitlessTicks = 0;
        guard -= strength;
        if (guard < 0)
        {
            guard = 0;
        }
        if (guard == 0)
        {
            swordRoot.gameObject.SetActive(false);
            // Dropping the tag hides this object from every fighter search, so it is no longer
            // attacked, flocked or counted toward the wave cap.
            gameObject.tag = "Untagged";
            dead = true;
            if (deadIsLoss)
            {
                gameState.Lose();
            }
            if (dieSound)
            {
                dieSound.Play();
            }
            a.SetTrigger("die");
            removeAt = Time.time + 5;
        }
    }
}
