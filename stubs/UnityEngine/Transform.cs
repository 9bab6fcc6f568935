// Stand-in for Unity's engine: transforms. A position is the parents' position plus the local one;
// rotation and scale do not move children here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            Host.Sync(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        /// <summary>
        /// Just the local x and y in this stub; Unity measures anchoredPosition from the anchors'
        /// reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
