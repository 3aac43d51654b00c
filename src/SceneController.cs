using System;
using UnityEngine;

/// <summary>
/// シーンコントローラーの基底(シーン開始時にデータを読み込む).
/// </summary>
public abstract class SceneController : MonoBehaviour
{
    /// <summary>
    /// データの読み込み.
    /// </summary>
    public abstract IMultipleLoadHelper LoadData(Action end_callback);

    /// <summary>
    /// 開始.
    /// </summary>
    private void Start()
    {
        LoadData(() => { });
    }
}
