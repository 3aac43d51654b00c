/*
 * Keeps a bug stationary, for example on a tree, until a unit that approached it starts running,
 * or until it fades out. Either way the bug flies away. Only when running triggered the flight
 * does elimination follow RUN_AWAY_FLIGHT_TIME seconds later.
 */
using System;
using UnityEngine;

/// <summary>
/// 木にくっついているなどの移動しない行動パターン.
/// </summary>
public class StickTreeActionPattern : BugActionPattern
{
    /// <summary>
    /// 逃げる時の飛び立つ時間.
    /// </summary>
    private const float RUN_AWAY_FLIGHT_TIME = 0.1f;

    /// <summary>
    /// タイム.
    /// </summary>
    private float mTime = 0.0f;

    /// <summary>
    /// 逃げているか.
    /// </summary>
    private bool mIsRunAway = false;

    /// <summary>
    /// アクションパターンの終了.
    /// </summary>
    private bool mIsEnd = false;

    /// <summary>
    /// 近づかれているオブジェクトのユニットコントローラー.
    /// </summary>
    private IUnitController mApproachUnitController = null;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public StickTreeActionPattern(float speed, Transform tran, IUnitController unit, INavMeshAgentController nav) : base(speed, tran, unit, nav)
    {
        // ナビメッシュの初期化.
        NavMeshController.SetEnabled(false);
    }

    /// <summary>
    /// 近づかれた.
    /// </summary>
    public override void OnApproach(Transform approach_tran, IUnitController approach_unit)
    {
        // Once the bug is fleeing, new approachers are ignored, and so are null arguments.
        if (mIsRunAway) return;
        if(approach_tran == null || approach_unit == null) return;

        mApproachUnitController = approach_unit;
    }

    /// <summary>
    /// 離れた.
    /// </summary>
    public override void OnLeave(Transform approach_tran, IUnitController approach_unit)
    {
        // Any departure clears the tracked unit, whoever left.
        mApproachUnitController = null;
    }

    /// <summary>
    /// フェードアウト.
    /// </summary>
    public override void OnFadeOut()
    {
        // A bug that is already fleeing does not fly away twice. This path does not set
        // mIsRunAway, so no elimination follows from it.
        if (mIsRunAway == true) return;

        // 飛んで逃げる.
        FlyAway();
    }

    protected override void UpdateAction(float delta_time)
    {
        if (mIsRunAway)
        {
            // まだ飛んで逃げる.
            if (mIsEnd == false)
            {
                // This timer uses Time.deltaTime rather than the delta_time argument.
                mTime += Time.deltaTime;

                if (mTime >= RUN_AWAY_FLIGHT_TIME)
                {
                    // Set before Elimination so elimination fires once.
                    mIsEnd = true;

                    Elimination();
                }
            }
        }
        else
        {
            // 誰かに近づかれていたら.
            if (mApproachUnitController != null)
            {
                // 近づいた相手が走ったら.
                if (mApproachUnitController.IsPlaying(Define.Action.Id.Run) == true ||
                    mApproachUnitController.IsPlaying(Define.Action.Id.RideRun) == true)
                {
                    // 逃げる.
                    mIsRunAway = true;
                    // Restarts the flight timer that is checked in the fleeing branch above.
                    mTime = 0.0f;

                    // 飛んで逃げる.
                    FlyAway();
                }
            }
        }
    }
}
