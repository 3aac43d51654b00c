using UnityEngine;

/// <summary>
/// あたり判定に入った、出た時に実行されるオブジェクト.
/// </summary>
public interface ICollisionExecuteObject
{
    /// <summary>
    /// 入った時.
    /// </summary>
    void OnEnterExecute(Transform executor_tran, IUnitController executor_unit);

    /// <summary>
    /// 出た時.
    /// </summary>
    void OnExitExecute(Transform executor_tran, IUnitController executor_unit);
}
