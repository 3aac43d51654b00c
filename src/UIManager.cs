/*
 * Opens a UI by instancing the prefab at "Prefabs/UI/" plus the enum name under this manager's
 * transform, then returns the first MonoBehaviour found on the new object's root.
 */
using UnityEngine;

/// <summary>
/// UI管理.
/// </summary>
public class UIManager : SingletonMonoBehaviour<UIManager>
{
    /// <summary>
    /// UIのPrefabのパス.
    /// </summary>
    private static readonly string UI_PATH = "Prefabs/UI/";

    /// <summary>
    /// UIを開いてそのコントローラーを返す.
    /// </summary>
    public MonoBehaviour Open(Define.UI.TypeEnum type)
    {
        var ui = SystemUtility.CreateGameObject(UI_PATH + type.ToString(), this.transform);

        return ui.GetComponent<MonoBehaviour>();
    }
}
