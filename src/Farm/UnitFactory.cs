/*
 * Instantiates the bug model prefab at BUG_MODEL_PATH plus the bug ID under the parent. It then
 * adds a new UnitController and returns it.
 */
using UnityEngine;

/// <summary>
/// ユニットの生成.
/// </summary>
public class UnitFactory : SingletonMonoBehaviour<UnitFactory>
{
    /// <summary>
    /// 昆虫のモデルのパス.
    /// </summary>
    private static readonly string BUG_MODEL_PATH = "Prefabs/Units/Bug/pre_bug_";

    /// <summary>
    /// 昆虫のモデルを親の下に生成してユニットコントローラーを返す.
    /// </summary>
    public UnitController CreateBug(int bug_id, Transform parent)
    {
        var model = SystemUtility.CreateGameObject(BUG_MODEL_PATH + bug_id, parent);

        return model.AddComponent<UnitController>();
    }
}
