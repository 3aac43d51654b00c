/*
 * Polls Unity's Input once per frame and turns it into game events. Virtual buttons Button0 to
 * Button29 map to numbers 0–29 and the left mouse button to 30. Each frame's pressed and released
 * numbers go out as one InputButtonModel per event. The left stick is read from the Horizontal and
 * Vertical axes, scaled, and reported every non-zero frame. One release event follows on the first
 * zero frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 入力管理(UnityのInputをゲームのボタン番号に変換して通知する).
/// </summary>
public class InputManager : SingletonMonoBehaviour<InputManager>
{
    /// <summary>
    /// マウスの左ボタンのボタン番号.
    /// </summary>
    public const int MOUSE_LEFT_BUTTON = 30;

    /// <summary>
    /// ボタンの数(マウス以外).
    /// </summary>
    private const int BUTTON_COUNT = 30;

    /// <summary>
    /// Unityの仮想ボタン名の接頭辞.
    /// </summary>
    private static readonly string BUTTON_NAME_PREFIX = "Button";

    /// <summary>
    /// スティックの最大値.
    /// </summary>
    private const float STICK_MAX = 32767.0f;

    /// <summary>
    /// ボタンが押された時.
    /// </summary>
    public event Action<InputButtonModel> InputButtonDownCallback;

    /// <summary>
    /// ボタンが離された時.
    /// </summary>
    public event Action<InputButtonModel> InputButtonUpCallback;

    /// <summary>
    /// 左スティックを操作時.
    /// </summary>
    public event Action<Vector2> InputAnalogStickLCallback;

    /// <summary>
    /// 左スティックが離された時.
    /// </summary>
    public event Action InputAnalogStickLReleaseCallback;

    /// <summary>
    /// 左スティックを操作中か.
    /// </summary>
    private bool mIsStickInput = false;

    /// <summary>
    /// プロパティ：マウス座標.
    /// </summary>
    public Vector2 MousePosition
    {
        get { return Input.mousePosition; }
    }

    /// <summary>
    /// マウスのボタンが押されたか.
    /// </summary>
    public bool IsMouseButtonDown(int button)
    {
        // Only 30 is recognised; any other number returns false.
        return button == MOUSE_LEFT_BUTTON && Input.GetMouseButtonDown(0);
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        var down_buttons = new List<int>();
        var up_buttons   = new List<int>();
        // Names are prefix plus index, so Button0 to Button29 must be defined in Unity's input
        // settings, or Input.GetButtonDown throws ArgumentException.
        for (var i = 0; i < BUTTON_COUNT; ++i)
        {
            if (Input.GetButtonDown(BUTTON_NAME_PREFIX + i)) down_buttons.Add(i);
            if (Input.GetButtonUp(BUTTON_NAME_PREFIX + i)) up_buttons.Add(i);
        }

        if (Input.GetMouseButtonDown(0)) down_buttons.Add(MOUSE_LEFT_BUTTON);
        if (Input.GetMouseButtonUp(0)) up_buttons.Add(MOUSE_LEFT_BUTTON);

        // A new list is built each frame and sent only when non-empty, so handlers never receive
        // an empty model.
        if (down_buttons.Count > 0 && InputButtonDownCallback != null)
        {
            InputButtonDownCallback(new InputButtonModel(down_buttons));
        }

        if (up_buttons.Count > 0 && InputButtonUpCallback != null)
        {
            InputButtonUpCallback(new InputButtonModel(up_buttons));
        }

        // GetAxisRaw spans -1 to 1, so each component spans ±32767; full right gives (32767, 0).
        // Diagonals are not normalised, so their magnitude can exceed 32767.
        var stick = new Vector2(Input.GetAxisRaw("Horizontal") * STICK_MAX, Input.GetAxisRaw("Vertical") * STICK_MAX);
        if (stick.magnitude > 0.0f)
        {
            mIsStickInput = true;
            if (InputAnalogStickLCallback != null) InputAnalogStickLCallback(stick);
        }
        else if (mIsStickInput)
        {
            // The flag makes release fire once when the stick returns to zero instead of on every
            // idle frame.
            mIsStickInput = false;
            if (InputAnalogStickLReleaseCallback != null) InputAnalogStickLReleaseCallback();
        }
    }
}
