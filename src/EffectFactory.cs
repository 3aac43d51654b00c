/*
 * Loads the prefab "Prefabs/Effects/eff_" plus the id under this object, adds an EffectController
 * if the prefab has none, and passes the controller to the callback when one is given, so the
 * caller can place and play it.
 */
using System;
using UnityEngine;

/// <summary>
/// エフェクトの生成.
/// </summary>
public class EffectFactory : SingletonMonoBehaviour<EffectFactory>
{
    /// <summary>
    /// エフェクトのPrefabのパス.
    /// </summary>
    private static readonly string EFFECT_PATH = "Prefabs/Effects/eff_";

    /// <summary>
    /// エフェクトを生成して callback に渡す(is_async: 非同期読み込みの指定、この版では常に同期で読み込む).
    /// </summary>
    public void Create(int id, Action<EffectController> callback, bool is_async)
    {
        var effect = SystemUtility.CreateGameObject(EFFECT_PATH + id, this.transform);

        var controller = effect.GetComponent<EffectController>();
        if (controller == null)
        {
            controller = effect.AddComponent<EffectController>();
        }

        if (callback != null)
        {
            callback(controller);
        }
    }
}
