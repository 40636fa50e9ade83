/*
 * Rocks the camera with a sine and publishes a wave force of (10 sin t, 5 cos 0.6t), which rocked
 * bodies read each frame.
 */
using UnityEngine;

public class RollingWaves : MonoBehaviour
{
    public Transform gamera;
    Vector2 waveForce;
    public Vector2 GetWaveForce()
    {
        return waveForce;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void Update()
    {
        float s = Mathf.Sin(Time.time) ;
        float c = Mathf.Cos(Time.time * 0.6f);
        gamera.rotation = new Quaternion(0,0,s,40);
        waveForce = new Vector2(s * 10, c*5);
    }
}
