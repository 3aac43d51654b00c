using System.Collections.Generic;

/// <summary>
/// 入力されたボタンの入れ物.
/// </summary>
public class InputButtonModel
{
    /// <summary>
    /// ボタン番号.
    /// </summary>
    private readonly List<int> mButtons;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public InputButtonModel(List<int> buttons)
    {
        mButtons = buttons;
    }

    /// <summary>
    /// ボタンが含まれているか.
    /// </summary>
    public bool Has(int button)
    {
        return mButtons.Contains(button);
    }
}
