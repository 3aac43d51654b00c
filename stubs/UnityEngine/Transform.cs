// Stand-in for the Unity engine: Transform with a parent-child hierarchy and local/world values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Vector3 mLocalPosition = Vector3.zero;
        private Quaternion mLocalRotation = Quaternion.identity;
        private Vector3 mLocalScale = Vector3.one;
        private Transform mParent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public int childCount { get { return Children.Count; } }
        public Transform GetChild(int index) { return Children[index]; }

        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var s = lossyScale;
            return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
        }

        public void LookAt(Vector3 world_position) { rotation = Quaternion.LookRotation(world_position - position); }

        public void SetParent(Transform new_parent, bool world_position_stays = true)
        {
            var world_position = position;
            var world_rotation = rotation;
            if (mParent != null) mParent.Children.Remove(this);
            mParent = new_parent;
            if (mParent != null) mParent.Children.Add(this);
            if (!world_position_stays) return;
            position = world_position;
            rotation = world_rotation;
        }

        /// <summary>
        /// Matches only a direct child's exact name, while Unity's Find also accepts a
        /// slash-separated path to deeper descendants.
        /// </summary>
        public Transform Find(string child_name)
        {
            foreach (var child in Children) if (child.name == child_name) return child;
            return null;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Gives the working directory here, where Unity returns a per-application folder chosen by
        /// the platform.
        /// </summary>
        public static string persistentDataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }
    }
}
