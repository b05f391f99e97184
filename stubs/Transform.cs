// Stand-in for Unity's Transform: position is the parent's position plus localPosition (the
// parents' rotation and scale are ignored), rotation is kept as Euler angles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }

        public Transform parent => _parent;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches direct children by name only; Unity's Find also follows slash-separated paths.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.gameObject.name == n);
        /// <summary>
        /// Adds to the stored Euler angles, whereas Unity's Rotate composes the turn in local
        /// space.
        /// </summary>
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
    }
}
