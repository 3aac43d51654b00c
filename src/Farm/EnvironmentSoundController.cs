/*
 * Plays one looping sound effect loaded from Resources by ID, stopping whatever played before.
 * Awake must run before Initialize or Stop, since both use the cached AudioSource.
 */
using UnityEngine;
using Main.Sound;

/// <summary>
/// 環境音のコントローラー(ループ再生).
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class EnvironmentSoundController : MonoBehaviour
{
    /// <summary>
    /// 再生元.
    /// </summary>
    private AudioSource mAudioSource = null;

    /// <summary>
    /// 初期化(-1で無音).
    /// </summary>
    public void Initialize(int sound_id)
    {
        Stop();

        // With -1 the source stays stopped and keeps its previous clip.
        if (sound_id == -1) return;

        mAudioSource.clip = Resources.Load<AudioClip>(SoundManager.SE_PATH + sound_id);
        mAudioSource.loop = true;
        mAudioSource.Play();
    }

    /// <summary>
    /// 停止.
    /// </summary>
    public void Stop()
    {
        mAudioSource.Stop();
    }

    /// <summary>
    /// 起動.
    /// </summary>
    private void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
    }
}
