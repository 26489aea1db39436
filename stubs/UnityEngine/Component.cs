// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour, Transform and RectTransform (Unity engine). Positions
// add up along the parents (parent rotation and scale are not applied to children); z rotation is kept in 0..360.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return go.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && go.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            c.Step();
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            // World angles are parent and local angles added per axis, which matches Unity only
            // when the rotations share one axis.
            get { return parentTransform == null ? localEulerAngles : Quaternion.Normalize(parentTransform.eulerAngles + localEulerAngles); }
            set
            {
                Vector3 local = parentTransform == null ? value : value - parentTransform.eulerAngles;
                localEulerAngles = Quaternion.Normalize(local);
            }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = Quaternion.Normalize(localEulerAngles + new Vector3(xAngle, yAngle, zAngle));
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public IEnumerator GetEnumerator()
        {
            // Iterates a copy here, so a child reparented during the loop is still visited;
            // Unity's enumerator reads children live by index and can skip it.
            return new List<Transform>(children).GetEnumerator();
        }

        /// <summary>
        /// Keeps the world position, as Unity does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // Only position is kept here; Unity also changes the local rotation and scale so that
            // the world rotation and scale stay the same.
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(go);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!go.isAsset && !go.destroyed) Engine.roots.Add(go);
        }

        internal virtual void CopyFrom(Transform other)
        {
            parentTransform = other.parentTransform;
            children.AddRange(other.children);
            foreach (Transform child in children) child.parentTransform = this;
            localPosition = other.localPosition;
            localEulerAngles = other.localEulerAngles;
            localScale = other.localScale;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get; set; }
    }
}
