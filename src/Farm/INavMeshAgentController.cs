using UnityEngine;

/// <summary>
/// ナビメッシュエージェントの操作.
/// </summary>
public interface INavMeshAgentController
{
    /// <summary>
    /// 有効無効の設定.
    /// </summary>
    void SetEnabled(bool is_enabled);

    /// <summary>
    /// 有効か.
    /// </summary>
    bool IsEnabled();

    /// <summary>
    /// 停止.
    /// </summary>
    void Stay();

    /// <summary>
    /// 再開.
    /// </summary>
    void Resume();

    /// <summary>
    /// ナビメッシュ上の位置へ移す.
    /// </summary>
    void Warp(Vector3 position);

    /// <summary>
    /// ナビメッシュに沿って移動.
    /// </summary>
    void Move(Vector3 offset);
}
