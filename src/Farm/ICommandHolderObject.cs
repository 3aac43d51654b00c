using UnityEngine;

/// <summary>
/// 挙動ボタンを持つオブジェクト.
/// </summary>
public interface ICommandHolderObject
{
    /// <summary>
    /// ID.
    /// </summary>
    int Id { get; }

    /// <summary>
    /// オブジェクトの種類.
    /// </summary>
    Define.Object.TypeEnum Type { get; }

    /// <summary>
    /// ローカル座標.
    /// </summary>
    Vector3 LocalPosition { get; }

    /// <summary>
    /// 挙動ボタンの情報.
    /// </summary>
    ICommand[] Commands { get; }

    /// <summary>
    /// ユニットコントローラー.
    /// </summary>
    IUnitController UnitController { get; }

    /// <summary>
    /// ナビメッシュのコントローラー.
    /// </summary>
    INavMeshAgentController NavMeshAgentController { get; }

    /// <summary>
    /// アウトライン表示.
    /// </summary>
    void ShowOutline();

    /// <summary>
    /// アウトライン解除.
    /// </summary>
    void HideOutline();
}
