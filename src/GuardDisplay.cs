using UnityEngine;

public class GuardDisplay : MonoBehaviour
{
    RectTransform coverRt;
    float fract = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // If several children are named "bar", the last one found is used.
        foreach (var r in GetComponentsInChildren<RectTransform>())
        {
            if (r.name == "bar")
            {
                coverRt = r;
            }
        }
    }

    /// <summary>
    /// Takes a percentage from 0 to 100. This is a plain method, separate from Unity's Update.
    /// </summary>
    public void update(float pct)
    {
        fract = pct / 100f;
    }

    // Update is called once per frame
    void Update()
    {
        coverRt.localScale = new Vector3(fract, 1, 1);
    }
}
