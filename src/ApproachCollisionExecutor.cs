/*
 * Forwards enter and exit notifications to two callbacks supplied at initialization. Initialize
 * stores an approach callback and a leave callback. OnEnterExecute and OnExitExecute each invoke
 * their own callback, and do nothing when it is null, so passing null turns off that side.
 */
using System;
using UnityEngine;

/// <summary>
/// 近寄りのあたり判定に近づいてきた時に実行されるクラス.
/// </summary>
[RequireComponent(typeof(Collider))]
public class ApproachCollisionExecutor : MonoBehaviour, ICollisionExecuteObject
{
    /// <summary>
    /// 近づいてきた時扱いのコールバック.
    /// </summary>
    private Action<Transform, IUnitController> mOnApproachCallback = null;

    /// <summary>
    /// 離れた時扱いのコールバック.
    /// </summary>
    private Action<Transform, IUnitController> mOnLeaveCallback = null;

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize(Action<Transform, IUnitController> approach_callback, Action<Transform, IUnitController> leave_callback)
    {
        if (approach_callback == null && leave_callback == null)
        {
            // When both callbacks are null the component is destroyed. Unity's Destroy takes
            // effect at the end of the frame, so the assignments below still run on this call.
            Destroy(this);
        }

        mOnApproachCallback = approach_callback;
        mOnLeaveCallback    = leave_callback;
    }

    /// <summary>
    /// 入った時.
    /// </summary>
    public void OnEnterExecute(Transform executor_tran, IUnitController executor_unit)
    {
        if (mOnApproachCallback == null) return;

        mOnApproachCallback(executor_tran, executor_unit);
    }

    /// <summary>
    /// 出た時.
    /// </summary>
    public void OnExitExecute(Transform executor_tran, IUnitController executor_unit)
    {
        if (mOnLeaveCallback == null) return;

        mOnLeaveCallback(executor_tran, executor_unit);
    }
}
