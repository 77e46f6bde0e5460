// Stand-in for the game engine's Transform and RectTransform: the hierarchy and the local values that
// the project reads and tweens. No world space is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized]
        internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized]
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.Euler(Vector3.zero);

        /// <summary>The stand-in keeps no world space, so this is the local rotation.</summary>
        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>The transform at path below this one, names joined by '/'; null when there is none.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found.children.Find(child => child.name == name);
                if (found == null)
                    return null;
            }
            return found;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        /// <summary>Local values are kept whatever worldPositionStays says: there is no world space.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Engine.Live(Engine.Behaviours(gameObject), () =>
            {
                Engine.roots.Remove(gameObject);
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                if (parent == null)
                    Engine.roots.Add(gameObject);
                else
                    Attach(parent);
            });
        }

        internal void Attach(Transform parent)
        {
            parentTransform = parent;
            parent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }
}
