/*
 * Plays or stops every ParticleSystem under this object, either all of them or only those on the
 * object itself. The list is collected once in Awake, inactive children included. Play records the
 * choice and the delay: a delay of zero or less plays at once, otherwise Update subtracts
 * Time.deltaTime each frame until it runs out. Stop also cancels a delayed play that has not
 * started yet.
 */
using UnityEngine;

/// <summary>
/// エフェクトのコントローラー(Prefabのパーティクルをまとめて扱う).
/// </summary>
public class EffectController : MonoBehaviour
{
    /// <summary>
    /// パーティクル.
    /// </summary>
    private ParticleSystem[] mParticleSystems = null;

    /// <summary>
    /// 再生開始までの残り時間.
    /// </summary>
    private float mDelay = 0.0f;

    /// <summary>
    /// 再生を待っているか.
    /// </summary>
    private bool mIsWaiting = false;

    /// <summary>
    /// 子も含めて再生するか.
    /// </summary>
    private bool mWithChildren = true;

    /// <summary>
    /// 位置を設定.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        this.transform.position = position;
    }

    /// <summary>
    /// 回転を設定.
    /// </summary>
    public void SetRotation(Quaternion rotation)
    {
        this.transform.rotation = rotation;
    }

    /// <summary>
    /// 再生(delay 秒後).
    /// </summary>
    public void Play(bool with_children, float delay = 0.0f)
    {
        mWithChildren = with_children;
        mDelay        = delay;
        mIsWaiting    = true;

        // Play(true, 0.1f) waits: at 1/30 second per frame, the fourth Update brings the delay to
        // zero or below and starts the particles.
        if (mDelay <= 0.0f) PlayParticles();
    }

    /// <summary>
    /// 停止.
    /// </summary>
    public void Stop(bool with_children)
    {
        mIsWaiting = false;

        for (var i = 0; i < mParticleSystems.Length; ++i)
        {
            // The array already holds the children, so each system is stopped with false to keep
            // it from reaching its own children a second time.
            if (with_children || mParticleSystems[i].gameObject == this.gameObject) mParticleSystems[i].Stop(false);
        }
    }

    /// <summary>
    /// パーティクルの再生.
    /// </summary>
    private void PlayParticles()
    {
        mIsWaiting = false;

        for (var i = 0; i < mParticleSystems.Length; ++i)
        {
            if (mWithChildren || mParticleSystems[i].gameObject == this.gameObject) mParticleSystems[i].Play(false);
        }
    }

    /// <summary>
    /// 起動.
    /// </summary>
    private void Awake()
    {
        mParticleSystems = GetComponentsInChildren<ParticleSystem>(true);
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        if (!mIsWaiting) return;

        // Each frame takes that frame's time off the remaining delay.
        mDelay -= Time.deltaTime;
        if (mDelay <= 0.0f) PlayParticles();
    }
}
