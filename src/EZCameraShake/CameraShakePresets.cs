/*
 * Supplies shake presets; each read of Bump builds a new CameraShakeInstance, so callers never
 * share one instance's progress.
 */
using UnityEngine;

namespace EZCameraShake
{
    public static class CameraShakePresets
    {
        // A short, strong shake, as of a hit.
        public static CameraShakeInstance Bump
        {
            get
            {
                return new CameraShakeInstance
                {
                    Magnitude = 2.5f, Roughness = 4, fadeInDuration = 0.1f, fadeOutDuration = 0.75f,
                    PositionInfluence = Vector3.one * 0.15f, RotationInfluence = Vector3.one
                };
            }
        }
    }
}
