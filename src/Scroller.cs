using UnityEngine;
using UnityEngine.UI;

public class Scroller : MonoBehaviour
{
    RawImage ri;
    public float Speed = 0.02f;
    // Start is called before the first frame update
    void Start()
    {
        ri = GetComponent<RawImage>();
    }

    private void Update()
    {
        // With Speed 0.02, the image scrolls one full texture width every 50 seconds.
        ri.uvRect = new Rect(Time.time * Speed, ri.uvRect.yMin, ri.uvRect.width, ri.uvRect.height);
    }
}
