/*
 * Plays actions as Animator states named exactly like the Define.Action.Id value, cross-fading
 * into them. It can call back once the state has played through. The callback is polled on layer 0
 * in Update and fired once. A new PlayAction replaces a pending callback, and ClearEvent drops it.
 */
using System;
using UnityEngine;

/// <summary>
/// ユニットのコントローラー(アクションをアニメーターのステートとして再生する).
/// </summary>
public class UnitController : MonoBehaviour, IUnitController
{
    /// <summary>
    /// アニメーター.
    /// </summary>
    private Animator mAnimator = null;

    /// <summary>
    /// 再生中のアクション.
    /// </summary>
    private Define.Action.Id mActionId = Define.Action.Id.None;

    /// <summary>
    /// 再生し終わった時のコールバック.
    /// </summary>
    private Action mEndCallback = null;

    /// <summary>
    /// アクションの再生.
    /// </summary>
    public void PlayAction(Define.Action.Id id, float transition, Action end_callback = null)
    {
        mActionId    = id;
        mEndCallback = end_callback;

        mAnimator.CrossFade(id.ToString(), transition);
    }

    /// <summary>
    /// アクションを再生中か.
    /// </summary>
    public bool IsPlaying(Define.Action.Id id)
    {
        return mAnimator.GetCurrentAnimatorStateInfo(0).IsName(id.ToString());
    }

    /// <summary>
    /// 待っているイベントを破棄.
    /// </summary>
    public void ClearEvent()
    {
        mEndCallback = null;
    }

    /// <summary>
    /// 起動.
    /// </summary>
    private void Awake()
    {
        // The Animator may sit on a child object. Awake has to run before PlayAction or IsPlaying
        // are used.
        mAnimator = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        if (mEndCallback == null) return;

        var info = mAnimator.GetCurrentAnimatorStateInfo(0);
        // During the cross-fade the current state is still the previous one, so the name check
        // holds the callback back until the new state is current. The callback then waits until
        // normalizedTime reaches 1, which means one full pass; a looping state fires at the end of
        // its first loop.
        if (!info.IsName(mActionId.ToString()) || info.normalizedTime < 1.0f) return;

        // The field is cleared before the call, so a callback that starts another action keeps its
        // own new callback.
        var callback = mEndCallback;
        mEndCallback = null;
        callback();
    }
}
