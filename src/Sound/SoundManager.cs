/*
 * Plays sound effects and voices through two AudioSources that Awake adds to this object. Clips
 * are loaded from Resources by a path prefix plus a numeric id, so SE 3 loads "Sounds/SE/se_3".
 * Sound effects overlap as one-shots, while a voice replaces the previous one on its own source.
 * Update polls each frame until the voice stops and then runs its end callback once.
 */
using System;
using UnityEngine;

namespace Main.Sound
{
    /// <summary>
    /// サウンド管理.
    /// </summary>
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        /// <summary>
        /// SEのパス.
        /// </summary>
        public static readonly string SE_PATH = "Sounds/SE/se_";

        /// <summary>
        /// ボイスのパス.
        /// </summary>
        private static readonly string VOICE_PATH = "Sounds/Voice/vo_";

        /// <summary>
        /// SEの再生元.
        /// </summary>
        private AudioSource mSESource = null;

        /// <summary>
        /// ボイスの再生元.
        /// </summary>
        private AudioSource mVoiceSource = null;

        /// <summary>
        /// ボイス終了時のコールバック.
        /// </summary>
        private Action mVoiceEndCallback = null;

        /// <summary>
        /// SEを1回再生.
        /// </summary>
        public void PlayOneShotSE(int id, float volume = 1.0f)
        {
            // The volume argument scales the SE source's own volume rather than replacing it.
            mSESource.PlayOneShot(Resources.Load<AudioClip>(SE_PATH + id), volume);
        }

        /// <summary>
        /// ボイスを再生(終わったら end_callback).
        /// </summary>
        public void PlayVoice(int id, float volume, Action end_callback)
        {
            mVoiceSource.clip   = Resources.Load<AudioClip>(VOICE_PATH + id);
            mVoiceSource.volume = volume;
            mVoiceSource.Play();

            // Starting a new voice before the old one ends drops the old callback without running
            // it. If the clip failed to load, the source does not play, so the callback fires on
            // the next Update.
            mVoiceEndCallback = end_callback;
        }

        /// <summary>
        /// 起動.
        /// </summary>
        private void Awake()
        {
            // Both sources are created here, so the play methods depend on Awake having run first.
            mSESource   = this.gameObject.AddComponent<AudioSource>();
            mVoiceSource = this.gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// 更新.
        /// </summary>
        private void Update()
        {
            // Nothing happens while there is no pending callback or the voice is still audible.
            if (mVoiceEndCallback == null || mVoiceSource.isPlaying) return;

            // The field is cleared before the call, so a callback that starts another voice keeps
            // its new callback instead of having it wiped.
            var callback = mVoiceEndCallback;
            mVoiceEndCallback = null;
            callback();
        }
    }
}
