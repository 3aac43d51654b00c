using System;

/// <summary>
/// ユニットの操作.
/// </summary>
public interface IUnitController
{
    /// <summary>
    /// アクションの再生(再生し終わったら end_callback).
    /// </summary>
    void PlayAction(Define.Action.Id id, float transition, Action end_callback = null);

    /// <summary>
    /// アクションを再生中か.
    /// </summary>
    bool IsPlaying(Define.Action.Id id);

    /// <summary>
    /// 待っているイベントを破棄.
    /// </summary>
    void ClearEvent();
}
