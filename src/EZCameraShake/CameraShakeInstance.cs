/*
 * Produces a per-frame shake offset that grows linearly over the fade-in, shrinks over the
 * fade-out, and is finished once both durations have passed; each UpdateShake call advances it by
 * one frame.
 */
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude, Roughness;
        public float fadeInDuration, fadeOutDuration;
        public Vector3 PositionInfluence, RotationInfluence;

        float time, tick;

        public bool IsFinished
        {
            get { return time >= fadeInDuration + fadeOutDuration; }
        }

        // One step: a few sines of an advancing tick, scaled by the magnitude and the current fade.
        public Vector3 UpdateShake()
        {
            time += Time.deltaTime;
            tick += Time.deltaTime * Roughness;
            // With fade-in 0.5 and fade-out 1, at time 1.0 the fade is 1 - 0.5/1 = 0.5.
            float fade = time < fadeInDuration ? time / fadeInDuration : Mathf.Clamp01(1 - (time - fadeInDuration) / fadeOutDuration);
            Vector3 noise = new Vector3(Mathf.Sin(tick * 7.3f), Mathf.Sin(tick * 11.1f + 1), Mathf.Sin(tick * 5.7f + 2));
            return noise * Magnitude * fade;
        }
    }
}
