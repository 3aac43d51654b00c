/*
 * Moves a ground bug in discrete hops on the navigation mesh. While idle it waits
 * HOP_MOVE_INTERVAL seconds, then queues either one random hop or three hops directly away from
 * whatever approached it. Each queued point is used up by one walk animation, after which the bug
 * returns to idle. Fading out stops further hops and makes the bug fly away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホッピングの行動パターン.
/// </summary>
public class HoppingActionPattern : BugActionPattern
{
    /// <summary>
    /// ホッピングする間隔.
    /// </summary>
    private const float HOP_MOVE_INTERVAL = 2.0f;

    /// <summary>
    /// 移動時間.
    /// </summary>
    private const float MOVEMENT_DURATION = 1.0f;

    /// <summary>
    /// 逃げるときのホッピングの回数.
    /// </summary>
    private const int RUN_AWAY_MOVE_TIMES = 3;

    /// <summary>
    /// 逃げる(背を向ける)対象の座標.
    /// </summary>
    private Transform mRunAwayTarget = null;

    /// <summary>
    /// タイム.
    /// </summary>
    private float mTime = 0.0f;

    /// <summary>
    /// 移動先キュー.
    /// </summary>
    private Queue<Vector3> mMovePointQueue = new Queue<Vector3>();

    /// <summary>
    /// 更新を行うか.
    /// </summary>
    private bool mIsEnableUpdate = true;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public HoppingActionPattern(float speed, Transform tran, IUnitController unit, INavMeshAgentController nav) : base(speed, tran, unit, nav)
    {
        // ナビメッシュの初期化.
        NavMeshController.SetEnabled(true);
        // Warping snaps the newly enabled agent to the current position before any movement.
        NavMeshController.Warp(Transform.position);

        // 待機アクション処理.
        this.UnitController.PlayAction(Define.Action.Id.Idle, 0.0f);

        mIsEnableUpdate = true;
    }

    /// <summary>
    /// 近づかれた.
    /// </summary>
    public override void OnApproach(Transform approach_tran, IUnitController approach_unit)
    {
        // Clearing the queue drops pending hops so the next batch flees from the new target. The
        // timer is not reset, so fleeing starts when the current interval ends.
        mRunAwayTarget = approach_tran;
        mMovePointQueue.Clear();
    }

    /// <summary>
    /// 離れた.
    /// </summary>
    public override void OnLeave(Transform approach_tran, IUnitController approach_unit)
    {
        // Only the tracked approacher's departure clears the target and restarts the interval
        // timer.
        if (mRunAwayTarget == approach_tran)
        {
            mRunAwayTarget = null;
            mTime = 0.0f;
        }
    }

    /// <summary>
    /// フェードアウト.
    /// </summary>
    public override void OnFadeOut()
    {
        mIsEnableUpdate = false;

        FlyAway();
    }

    protected override void UpdateAction(float delta_time)
    {
        // Once fade-out has begun, no further hops start.
        if (mIsEnableUpdate == false) return;

        // New hops start only while idle, so only one hop plays at a time.
        if (this.UnitController.IsPlaying(Define.Action.Id.Idle) == true)
        {
            if (mMovePointQueue.Count > 0)
            {
                // The direction points from here to the dequeued point. The walk animation's
                // completion callback stops the movement and returns the bug to idle.
                StartMovement((mMovePointQueue.Dequeue() - Transform.position).normalized);

                this.UnitController.PlayAction(Define.Action.Id.Walk, 0.0f, () => {
                    StopMovement();

                    // 待機アクション処理.
                    this.UnitController.PlayAction(Define.Action.Id.Idle, 0.0f);
                });
            }
            else
            {
                mTime += delta_time;

                if (mTime >= HOP_MOVE_INTERVAL)
                {
                    mTime = 0.0f;

                    if (mRunAwayTarget != null)
                    {
                        var dir = Transform.position - mRunAwayTarget.position;

                        EnqueueMovePoints(dir.normalized, RUN_AWAY_MOVE_TIMES);
                    }
                    else
                    {
                        // This is a random direction in the XZ plane. EnqueueMovePoints does not
                        // normalize it, so hop length varies with its magnitude, which is up to
                        // about 1.41.
                        EnqueueMovePoints(new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0.0f, UnityEngine.Random.Range(-1.0f, 1.0f)), 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 移動先のキューを格納.
    /// </summary>
    protected void EnqueueMovePoints(Vector3 dir, int count)
    {
        // Each hop adds dir times MovementSpeed. For example, speed 2 along +X from the origin
        // gives points (2,0,0), (4,0,0) and (6,0,0) for a count of 3.
        var now_position = Transform.position;

        var is_change_direction = false; // 方向転換.
        for (var i = 0; i < count; ++i)
        {
            // 移動量を算出.
            now_position += dir * MovementSpeed;

            // 到達可否確認.
            Vector3 available_pos = Vector3.zero;
            // The point is compared with the reachable position reported for it, with height
            // ignored.
            CheckAvailablePosition(now_position, out available_pos);
            available_pos.y = now_position.y; // 利用しないのでYは同じ値を格納しておく.

            // 移動不可だった場合.
            if (now_position != available_pos)
            {
                // 方向転換してやり直し、それでもだめだったら諦める.
                if (i != 0 || is_change_direction == true)
                {
                    // A failure after the first hop, or after the one reversal, ends the batch and
                    // keeps the hops already queued.
                    break; // 諦める.
                }
                else
                {
                    // A failure on the first hop restarts from the bug's position in the opposite
                    // direction, and decrementing i repeats index 0.
                    now_position = Transform.position; // 初めから.
                    dir = -dir;                        // 逆方向.
                    --i;                               // もう一度.
                    is_change_direction = true;
                }
            }
            else
            {
                mMovePointQueue.Enqueue(now_position);
            }
        }
    }
}
