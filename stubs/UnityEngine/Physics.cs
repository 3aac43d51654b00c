// Stand-in for the Unity engine: sphere colliders, trigger messages from overlapping spheres,
// Physics.Raycast against them, and a camera whose ScreenPointToRay is a plain orthographic mapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        [SerializeField] private bool mIsTrigger;
        public bool isTrigger { get { return mIsTrigger; } set { mIsTrigger = value; } }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 mCenter = Vector3.zero;
        [SerializeField] private float mRadius = 0.5f;

        public float radius { get { return mRadius; } set { mRadius = value; } }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(mCenter); } }

        internal float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return mRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; private set; }
        public Vector3 direction { get; private set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        private static HashSet<(SphereCollider, SphereCollider)> sContacts = new HashSet<(SphereCollider, SphereCollider)>();

        private static SphereCollider[] Colliders()
        {
            return World.Objects.ToArray().SelectMany(go => go.GetComponents<SphereCollider>()).Where(c => c.isActiveAndEnabled).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float max_distance = float.PositiveInfinity)
        {
            hit = new RaycastHit();
            var best = max_distance;
            foreach (var c in Colliders())
            {
                var to = c.WorldCenter - ray.origin;
                var along = Vector3.Dot(to, ray.direction);
                var d2 = to.sqrMagnitude - along * along;
                var r = c.WorldRadius;
                if (d2 > r * r) continue;
                var t = along - (float)Math.Sqrt(r * r - d2);
                if (t < 0 || t > best) continue;
                best = t;
                hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }

        internal static void UpdateTriggers()
        {
            var colliders = Colliders();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (var i = 0; i < colliders.Length; ++i)
            {
                for (var j = i + 1; j < colliders.Length; ++j)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // No Rigidbody is needed for trigger messages here, while Unity sends them
                    // only when at least one of the pair has a Rigidbody.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (IsRelated(a.transform, b.transform) || IsRelated(b.transform, a.transform)) continue;
                    if (Vector3.Distance(a.WorldCenter, b.WorldCenter) > a.WorldRadius + b.WorldRadius) continue;
                    now.Add((a, b));
                }
            }
            foreach (var pair in now) Send(pair, sContacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in sContacts)
            {
                if (!now.Contains(pair) && pair.Item1.isActiveAndEnabled && pair.Item2.isActiveAndEnabled) Send(pair, "OnTriggerExit");
            }
            sContacts = now;
        }

        internal static void Clear() { sContacts.Clear(); }

        private static bool IsRelated(Transform ancestor, Transform t)
        {
            for (; t != null; t = t.parent) if (t == ancestor) return true;
            return false;
        }

        private static void Send((SphereCollider, SphereCollider) pair, string message)
        {
            foreach (var b in pair.Item1.GetComponents<MonoBehaviour>()) World.SendMessage(b, message, pair.Item2);
            foreach (var b in pair.Item2.GetComponents<MonoBehaviour>()) World.SendMessage(b, message, pair.Item1);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The screen the mapping assumes.</summary>
        public const int SCREEN_WIDTH = 1920;
        public const int SCREEN_HEIGHT = 1080;

        [SerializeField] private float mOrthographicSize = 5.0f;


        /// <summary>
        /// Returns the first active and enabled camera whatever its tag, while Unity's main returns
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var go in World.Objects.ToArray())
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled) return camera;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // This is always an orthographic mapping for a fixed 1920 by 1080 screen, where Unity
            // uses the camera's real pixel size and projection. Here the screen point (960, 540)
            // maps to the camera's own position.
            var unit = mOrthographicSize * 2.0f / SCREEN_HEIGHT;
            var origin = transform.position + transform.right * ((position.x - SCREEN_WIDTH * 0.5f) * unit) + transform.up * ((position.y - SCREEN_HEIGHT * 0.5f) * unit);
            return new Ray(origin, transform.forward);
        }
    }
}
