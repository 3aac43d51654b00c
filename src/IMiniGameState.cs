using UnityEngine;

/// <summary>
/// ミニゲームの状態.
/// </summary>
public interface IMiniGameState
{
    /// <summary>
    /// 状態の開始.
    /// </summary>
    void BeginCallback();

    /// <summary>
    /// 更新.
    /// </summary>
    void Update();

    /// <summary>
    /// 状態の終了.
    /// </summary>
    void EndCallback();

    /// <summary>
    /// ボタンが押された時.
    /// </summary>
    void InputButtonDownCallback(InputButtonModel buttons);

    /// <summary>
    /// ボタンが離された時.
    /// </summary>
    void InputButtonUpCallback(InputButtonModel buttons);

    /// <summary>
    /// 左スティックを操作時.
    /// </summary>
    void InputAnalogStickLCallback(Vector2 state);

    /// <summary>
    /// 左スティックが離された時.
    /// </summary>
    void InputAnalogStickLReleaseCallback();
}
