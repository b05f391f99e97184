/*
 * Adds the active shakes onto the camera's resting local pose each frame. Shake queues an
 * instance; Update drops finished ones and sums each other one's amount, scaled per axis by its
 * position and rotation influence.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        public List<CameraShakeInstance> cameraShakeInstances = new List<CameraShakeInstance>();

        Vector3 restPosition, restRotation;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // The rest pose is taken once here; Update rebuilds the pose from it every frame, so
            // offsets never pile up and the camera returns to rest when no shake is left.
            restPosition = transform.localPosition;
            restRotation = transform.localEulerAngles;
        }

        void Update()
        {
            Vector3 posAdd = Vector3.zero, rotAdd = Vector3.zero;
            // Walking backwards lets RemoveAt drop an item without skipping the next one.
            for (int i = cameraShakeInstances.Count - 1; i >= 0; i--)
            {
                CameraShakeInstance shake = cameraShakeInstances[i];
                if (shake.IsFinished)
                {
                    cameraShakeInstances.RemoveAt(i);
                    continue;
                }
                Vector3 amount = shake.UpdateShake();
                posAdd += CameraUtilities.MultiplyVectors(amount, shake.PositionInfluence);
                rotAdd += CameraUtilities.MultiplyVectors(amount, shake.RotationInfluence);
            }
            transform.localPosition = restPosition + posAdd;
            transform.localEulerAngles = restRotation + rotAdd;
        }

        public void Shake(CameraShakeInstance shake)
        {
            cameraShakeInstances.Add(shake);
        }
    }
}
