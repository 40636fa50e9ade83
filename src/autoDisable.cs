using UnityEngine;

public class autoDisable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The object hides itself the first time it becomes active.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
