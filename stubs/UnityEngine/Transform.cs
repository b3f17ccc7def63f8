// Stand-in for the Unity engine: Transform and RectTransform, the hierarchy and plain TRS math.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        bool changed;

        public bool hasChanged { get { return changed; } set { changed = value; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Transform root { get { var t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public int GetSiblingIndex() { return parentTransform == null ? Runtime.RootIndex(gameObject) : parentTransform.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // For a root object this does nothing. Unity reorders root objects in the scene.
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            // Nothing stops a transform from becoming its own parent or a descendant's child.
            // Unity refuses such a parent.
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.keptOnLoad = false;
            }
            Runtime.ParentChanged(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            changed = true;
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) Runtime.HierarchyActiveChanged(gameObject, nowActive);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        /// <summary>Finds a descendant by a path of child names.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public virtual Vector3 localPosition { get { return localPos; } set { localPos = value; changed = true; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; changed = true; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; changed = true; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (local - localPosition);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public Vector3 TransformVector(Vector3 v)
        {
            var local = localRot * Vector3.Scale(localScl, v);
            return parentTransform == null ? local : parentTransform.TransformVector(local);
        }

        /// <summary>Turns forward toward the target; in 2D this spins about z.</summary>
        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir == Vector3.zero) return;
            rotation = Quaternion.LookRotation(dir);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        Vector2 minAnchor = new Vector2(0.5f, 0.5f);
        Vector2 maxAnchor = new Vector2(0.5f, 0.5f);
        Vector2 pivotPoint = new Vector2(0.5f, 0.5f);
        Vector2 delta = new Vector2(100f, 100f);

        Vector2 ParentSize
        {
            get { var p = parentTransform as RectTransform; return p == null ? Vector2.zero : p.rect.size; }
        }

        Vector2 AnchorReference
        {
            get
            {
                var p = parentTransform as RectTransform;
                if (p == null) return Vector2.zero;
                var pr = p.rect;
                return new Vector2(pr.x + pr.width * Mathf.Lerp(minAnchor.x, maxAnchor.x, pivotPoint.x),
                    pr.y + pr.height * Mathf.Lerp(minAnchor.y, maxAnchor.y, pivotPoint.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get { var r = AnchorReference; return new Vector2(localPos.x - r.x, localPos.y - r.y); }
            set { var r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPos.z); }
        }

        public Vector2 sizeDelta { get { return delta; } set { SetShape(minAnchor, maxAnchor, pivotPoint, value); } }
        public Vector2 anchorMin { get { return minAnchor; } set { SetShape(value, maxAnchor, pivotPoint, delta); } }
        public Vector2 anchorMax { get { return maxAnchor; } set { SetShape(minAnchor, value, pivotPoint, delta); } }
        public Vector2 pivot { get { return pivotPoint; } set { SetShape(minAnchor, maxAnchor, value, delta); } }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(delta, pivotPoint); }
            set
            {
                var change = value - offsetMin;
                var pos = anchoredPosition;
                SetShape(minAnchor, maxAnchor, pivotPoint, delta - change);
                anchoredPosition = pos + Vector2.Scale(change, Vector2.one - pivotPoint);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(delta, Vector2.one - pivotPoint); }
            set
            {
                var change = value - offsetMax;
                var pos = anchoredPosition;
                SetShape(minAnchor, maxAnchor, pivotPoint, delta + change);
                anchoredPosition = pos + Vector2.Scale(change, pivotPoint);
            }
        }

        public Rect rect
        {
            get
            {
                var size = Vector2.Scale(ParentSize, maxAnchor - minAnchor) + delta;
                return new Rect(-pivotPoint.x * size.x, -pivotPoint.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var d = delta;
            int i = (int)axis;
            d[i] = size - ParentSize[i] * (maxAnchor[i] - minAnchor[i]);
            sizeDelta = d;
        }

        void SetShape(Vector2 min, Vector2 max, Vector2 piv, Vector2 size)
        {
            var pos = anchoredPosition;
            minAnchor = min;
            maxAnchor = max;
            pivotPoint = piv;
            delta = size;
            anchoredPosition = pos;
            DimensionsChanged(this);
        }

        static void DimensionsChanged(Transform t)
        {
            foreach (var c in t.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Runtime.SendMessageIfAny(mb, "OnRectTransformDimensionsChange");
            foreach (var child in t.children.ToArray()) DimensionsChanged(child);
        }
    }
}
