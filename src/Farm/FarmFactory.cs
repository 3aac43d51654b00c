using UnityEngine;

/// <summary>
/// 牧場のオブジェクトの生成.
/// </summary>
public class FarmFactory : SingletonMonoBehaviour<FarmFactory>
{
    /// <summary>
    /// 昆虫のPrefabのパス.
    /// </summary>
    private static readonly string BUG_PATH = "Prefabs/Farm/pre_farm_bug";

    /// <summary>
    /// 昆虫を親の下に生成.
    /// </summary>
    public BugController CreateBug(Transform parent)
    {
        return SystemUtility.CreateGameObject(BUG_PATH, parent).GetComponent<BugController>();
    }
}
