using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 牧場のUI(挙動ボタンとメッセージ).
/// </summary>
public class FarmUIController : MonoBehaviour
{
    /// <summary>
    /// 挙動ボタンの文章.
    /// </summary>
    [SerializeField]
    private Text mCommandText = null;

    /// <summary>
    /// メッセージ.
    /// </summary>
    [SerializeField]
    private Text mMessageText = null;

    /// <summary>
    /// 挙動ボタンの文章を設定.
    /// </summary>
    public void SetCommandName(string command_name)
    {
        if (mCommandText.text != command_name) mCommandText.text = command_name;
    }

    /// <summary>
    /// メッセージを設定.
    /// </summary>
    public void SetMessage(string message)
    {
        mMessageText.text = message;
    }
}
