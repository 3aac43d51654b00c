// Stand-in for the Unity engine: an Animator with states by name. A state's clip length comes from
// the host (AddState); a blank clip lasts one second. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string mName;

        public int shortNameHash { get { return mName == null ? 0 : Animator.StringToHash(mName); } }
        public float normalizedTime { get; internal set; }

        public bool IsName(string state_name)
        {
            return mName != null && (state_name == mName || state_name.EndsWith("." + mName));
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private Dictionary<string, float> mClipLengths = new Dictionary<string, float>();
        [SerializeField] private string mDefaultState;
        private string mState;
        private float mTime;
        private bool mIsPlayed;

        /// <summary>Host side: a state whose clip lasts length seconds.</summary>
        public void AddState(string state_name, float length) { mClipLengths[state_name] = length; }

        /// <summary>Host side: the state the animator enters first.</summary>
        public void SetDefaultState(string state_name) { mDefaultState = state_name; }

        public static int StringToHash(string state_name)
        {
            unchecked
            {
                uint crc = 0xFFFFFFFF;
                foreach (var ch in System.Text.Encoding.UTF8.GetBytes(state_name))
                {
                    crc ^= ch;
                    for (var k = 0; k < 8; ++k) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                return (int)~crc;
            }
        }

        public void Play(string state_name, int layer = -1, float normalized_time = 0.0f)
        {
            mIsPlayed = true;
            mState = state_name;
            mTime = normalized_time * Length(state_name);
        }

        /// <summary>
        /// CrossFade ignores transition_duration in this stub and switches to the state at once,
        /// unlike Unity, which blends into it over that time.
        /// </summary>
        public void CrossFade(string state_name, float transition_duration) { Play(state_name); }

        /// <summary>
        /// The layer index is ignored here, as is layer in Play; this stub keeps one state for the
        /// whole animator, unlike Unity's per-layer states.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer_index)
        {
            var state = mIsPlayed ? mState : mDefaultState;
            return new AnimatorStateInfo { mName = state, normalizedTime = mTime / Length(state) };
        }

        internal void Advance(float delta_time) { mTime += delta_time; }

        private float Length(string state_name)
        {
            return state_name != null && mClipLengths.TryGetValue(state_name, out var length) ? length : 1.0f;
        }
    }
}
