/*
 * Drives a light's intensity from a moving average of the last 40 random values, giving a flicker
 * that changes gradually.
 */
using UnityEngine;

public class FlickeringLight : MonoBehaviour
{
    public Light flickeringLight;

    float[] smoothing = new float[40];

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < smoothing.Length; ++i)
        {
            smoothing[i] = 0.0f;
        }

    }

    // Update is called once per frame
    void Update()
    {
        float newAmount = 0f;
        for (int i = 1; i < smoothing.Length; i++)
        {
            smoothing[i - 1] = smoothing[i];
            newAmount += smoothing[i - 1];
        }

        // calculate last cell 
        smoothing[smoothing.Length - 1] = Random.value;
        newAmount += smoothing[smoothing.Length - 1];
        // The mean times 6 keeps intensity between 0 and 6; from the zeroed start it rises over
        // the first 40 frames.
        flickeringLight.intensity = newAmount / smoothing.Length * 6;
    }
}
