/*
 * Keeps a flying bug at a fixed height near where it started, switching between idle pauses of
 * random length and short moves. Each move heads toward a random point within MOVE_RANGE of the
 * start position and lasts MOVE_TIME seconds. Approach and leave events are ignored. The
 * navigation agent is disabled, so movement goes through the base pattern's StartMovement and
 * StopMovement.
 */
using System;
using UnityEngine;

/// <summary>
/// 空中での移動行動パターン.
/// </summary>
public class HoveringMoveActionPattern : BugActionPattern
{
    /// <summary>
    /// 移動開始、止まっている間隔の最小値.
    /// </summary>
    private const float MIN_MOVE_INTERVAL = 0.5f;

    /// <summary>
    /// 移動開始、止まっている間隔の最大値.
    /// </summary>
    private const float MAX_MOVE_INTERVAL = 2.0f;

    /// <summary>
    /// オブジェクトのY座標.
    /// </summary>
    private const float POSITION_Y = 1.0f;

    /// <summary>
    /// 移動範囲.
    /// </summary>
    private const float MOVE_RANGE = 5.0f;

    /// <summary>
    /// 移動時間.
    /// </summary>
    private const float MOVE_TIME = 0.25f;

    /// <summary>
    /// 初期位置.
    /// </summary>
    private Vector3 mStartPosition = Vector3.zero;

    /// <summary>
    /// 移動しているか.
    /// </summary>
    private bool mIsMove = false;

    /// <summary>
    /// タイム.
    /// </summary>
    private float mTime = 0.0f;

    /// <summary>
    /// 移動する間隔.
    /// </summary>
    private float mInterval = 0.0f;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public HoveringMoveActionPattern(float speed, Transform tran, IUnitController unit, INavMeshAgentController nav) : base(speed, tran, unit, nav)
    {
        // ナビメッシュの初期化.
        NavMeshController.SetEnabled(false);

        // 初期間隔.
        mInterval = UnityEngine.Random.Range(MIN_MOVE_INTERVAL, MAX_MOVE_INTERVAL);

        // 初期位置.
        mStartPosition = Transform.position;
        // The height is forced to POSITION_Y whatever the spawn height was.
        mStartPosition.y = POSITION_Y;
        Transform.position = mStartPosition;

        // 待機アクション処理.
        this.UnitController.PlayAction(Define.Action.Id.Idle, 0.0f);
    }

    /// <summary>
    /// 近づかれた.
    /// </summary>
    public override void OnApproach(Transform approach_tran, IUnitController approach_unit)
    {

    }

    /// <summary>
    /// 離れた.
    /// </summary>
    public override void OnLeave(Transform approach_tran, IUnitController approach_unit)
    {

    }

    protected override void UpdateAction(float delta_time)
    {
        // タイマーの更新.
        mTime += delta_time;

        // 移動中.
        if (mIsMove)
        {
            // 移動時間が一定以上.
            if (mTime >= MOVE_TIME)
            {
                mIsMove = false;

                // A move ends after 0.25 s, and a new pause of 0.5 to 2 s is then drawn.
                StopMovement();

                this.UnitController.PlayAction(Define.Action.Id.Idle, Define.Action.TRANSITION_DURATION);

                mInterval = UnityEngine.Random.Range(MIN_MOVE_INTERVAL, MAX_MOVE_INTERVAL);
                mTime = 0.0f;
            }
        }
        // 待機中.
        else
        {
            if (mTime >= mInterval)
            {
                mIsMove = true;

                // The direction is recomputed on each move, aimed at the area around the start
                // position rather than the current one.
                StartMovement(GetRandomDirection());

                this.UnitController.PlayAction(Define.Action.Id.Walk, Define.Action.TRANSITION_DURATION);

                mTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// ランダムに移動方向を取得.
    /// </summary>
    private Vector3 GetRandomDirection()
    {
        // The unit sphere scaled by 5 and flattened gives an XZ offset of up to 5 units. For
        // example, start (0,1,0) with offset (3,0,-4) targets (3,1,-4). Normalizing keeps only the
        // direction, so the distance moved depends on speed and MOVE_TIME.
        var add = UnityEngine.Random.insideUnitSphere * MOVE_RANGE;
        add.y = 0.0f;

        var target = mStartPosition + add;
        return (target - Transform.position).normalized;
    }
}
