using UnityEngine;

public class bucket : MonoBehaviour
{
    Animator a;
    public int fishes = 5;

    // Start is called before the first frame update
    void Start()
    {
        a = GetComponent<Animator>();
        // The animator mirrors the fish count.
        a.SetInteger("fishes", fishes);
    }

    public int Fishes()
    {
        return fishes;
    }

    /// <summary>
    /// This does not stop at zero, so callers check Fishes() first.
    /// </summary>
    public void LoseFish()
    {
        fishes--;
        a.SetInteger("fishes", fishes);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
