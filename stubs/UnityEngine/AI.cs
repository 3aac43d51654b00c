// Stand-in for the Unity engine's navigation: a walkable area that the host sets (a rectangle on
// the ground), NavMesh queries against it, and an agent that moves and warps within it.
using System;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        private static Vector3? sMin;
        private static Vector3 sMax;

        /// <summary>Host side: the walkable rectangle from min to max on the XZ plane, at min's height.</summary>
        public static void SetWalkableArea(Vector3 min, Vector3 max)
        {
            sMin = min;
            sMax = max;
        }

        public static bool SamplePosition(Vector3 source_position, out NavMeshHit hit, float max_distance, int area_mask)
        {
            hit = new NavMeshHit();
            if (sMin == null) return false;
            var min = sMin.Value;
            var nearest = new Vector3(Mathf.Clamp(source_position.x, min.x, sMax.x), min.y, Mathf.Clamp(source_position.z, min.z, sMax.z));
            var distance = Vector3.Distance(source_position, nearest);
            if (distance > max_distance) return false;
            hit = new NavMeshHit { position = nearest };
            return true;
        }

        internal static void Clear() { sMin = null; }
    }

    public class NavMeshAgent : Behaviour
    {
        public bool isStopped { get; set; }

        public bool Warp(Vector3 new_position)
        {
            if (!NavMesh.SamplePosition(new_position, out var hit, float.PositiveInfinity, NavMesh.AllAreas)) return false;
            transform.position = hit.position;
            return true;
        }

        public void Move(Vector3 offset)
        {
            if (isStopped || !isActiveAndEnabled) return;
            if (NavMesh.SamplePosition(transform.position + offset, out var hit, float.PositiveInfinity, NavMesh.AllAreas)) transform.position = hit.position;
        }
    }
}
