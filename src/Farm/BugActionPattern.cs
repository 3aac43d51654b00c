/*
 * Base for a bug's behaviour, built per pattern by Define.Bug.GetActionPatternController. Each
 * Update first lets the subclass act in UpdateAction. Then, while a movement started with
 * StartMovement is on, it moves the bug by direction times speed times delta time, through the
 * nav-mesh agent when that is enabled and straight on the transform otherwise. Subclasses answer
 * OnApproach and OnLeave, and can find reachable spots with CheckAvailablePosition, escape with
 * FlyAway and mark the bug gone with Elimination. Callers read IsChirp and IsElimination.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Main.Sound;

/// <summary>
/// 昆虫の行動パターンの基底.
/// </summary>
public abstract class BugActionPattern
{
    /// <summary>
    /// 位置を探すナビメッシュの範囲.
    /// </summary>
    private const float SAMPLE_DISTANCE = 1.0f;

    /// <summary>
    /// 飛んで逃げる速さの倍率.
    /// </summary>
    private const float FLY_AWAY_SPEED_RATE = 2.0f;

    /// <summary>
    /// 移動方向.
    /// </summary>
    private Vector3 mMoveDirection = Vector3.zero;

    /// <summary>
    /// 移動中か.
    /// </summary>
    private bool mIsMovement = false;

    /// <summary>
    /// 飛び立つ音(-1で無し).
    /// </summary>
    private int mFlyAwaySoundId = -1;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    protected BugActionPattern(float speed, Transform tran, IUnitController unit, INavMeshAgentController nav)
    {
        this.MovementSpeed     = speed;
        this.Transform         = tran;
        this.UnitController    = unit;
        this.NavMeshController = nav;
        // The bug chirps from the start; only FlyAway turns this off.
        this.IsChirp           = true;
    }

    /// <summary>
    /// プロパティ：移動速度(1秒の移動量).
    /// </summary>
    protected float MovementSpeed { get; private set; }

    /// <summary>
    /// プロパティ：昆虫のTransform.
    /// </summary>
    protected Transform Transform { get; private set; }

    /// <summary>
    /// プロパティ：昆虫のユニット.
    /// </summary>
    protected IUnitController UnitController { get; private set; }

    /// <summary>
    /// プロパティ：昆虫のナビメッシュ.
    /// </summary>
    protected INavMeshAgentController NavMeshController { get; private set; }

    /// <summary>
    /// プロパティ：逃げて消えたか.
    /// </summary>
    public bool IsElimination { get; private set; }

    /// <summary>
    /// プロパティ：鳴いているか.
    /// </summary>
    public bool IsChirp { get; private set; }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update(float delta_time)
    {
        // The subclass runs first, so a StartMovement or StopMovement it calls takes effect in the
        // same frame.
        UpdateAction(delta_time);

        if (!mIsMovement) return;

        // Direction (0, 0, 1), speed 2 and delta 0.5 give an offset of (0, 0, 1).
        var offset = mMoveDirection * this.MovementSpeed * delta_time;
        // After FlyAway disables the agent, the flight moves the transform directly and leaves the
        // nav mesh.
        if (this.NavMeshController.IsEnabled())
        {
            this.NavMeshController.Move(offset);
        }
        else
        {
            this.Transform.position += offset;
        }
    }

    /// <summary>
    /// 飛び立つ音の設定.
    /// </summary>
    public void SetFlyAwaySoundId(int sound_id)
    {
        mFlyAwaySoundId = sound_id;
    }

    /// <summary>
    /// 近づかれた.
    /// </summary>
    public abstract void OnApproach(Transform approach_tran, IUnitController approach_unit);

    /// <summary>
    /// 離れた.
    /// </summary>
    public abstract void OnLeave(Transform approach_tran, IUnitController approach_unit);

    /// <summary>
    /// フェードアウト.
    /// </summary>
    public virtual void OnFadeOut()
    {
    }

    /// <summary>
    /// 行動の更新.
    /// </summary>
    protected abstract void UpdateAction(float delta_time);

    /// <summary>
    /// 移動開始.
    /// </summary>
    protected void StartMovement(Vector3 dir)
    {
        mMoveDirection = dir;
        mIsMovement    = true;
    }

    /// <summary>
    /// 移動終了.
    /// </summary>
    protected void StopMovement()
    {
        mIsMovement = false;
    }

    /// <summary>
    /// ナビメッシュ上で到達できる位置を取得.
    /// </summary>
    protected bool CheckAvailablePosition(Vector3 position, out Vector3 available_position)
    {
        NavMeshHit hit;
        // Looks for a nav-mesh point within 1 unit; when there is none, the bug's current position
        // comes back with false.
        if (NavMesh.SamplePosition(position, out hit, SAMPLE_DISTANCE, NavMesh.AllAreas))
        {
            available_position = hit.position;
            return true;
        }

        available_position = this.Transform.position;
        return false;
    }

    /// <summary>
    /// 飛んで逃げる.
    /// </summary>
    protected void FlyAway()
    {
        // -1 is the default, so no sound plays unless SetFlyAwaySoundId set one.
        if (mFlyAwaySoundId != -1)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(mFlyAwaySoundId);
        }

        this.NavMeshController.SetEnabled(false);

        this.UnitController.PlayAction(Define.Action.Id.Walk, Define.Action.TRANSITION_DURATION);

        // 上に向かって離れていく.
        this.MovementSpeed *= FLY_AWAY_SPEED_RATE;
        // With forward (0, 0, 1) the direction is (0, 0.707, 0.707), up and away at 45 degrees.
        StartMovement((Vector3.up + this.Transform.forward).normalized);

        this.IsChirp = false;
    }

    /// <summary>
    /// 逃げて消えた.
    /// </summary>
    protected void Elimination()
    {
        // Only sets the flag; moving or removing the bug is left to whoever reads IsElimination.
        this.IsElimination = true;
    }
}
