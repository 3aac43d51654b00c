/*
 * Small shared helpers: activation toggles for GameObjects and components that tolerate null,
 * instancing a Resources prefab under a parent, a weighted random pick, and a dictionary lookup
 * with a fallback value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 汎用処理.
/// </summary>
public static class SystemUtility
{
    /// <summary>
    /// コンポーネントのオブジェクトを有効にする.
    /// </summary>
    public static void Activate(Component component)
    {
        // Null input is ignored, so callers can pass serialized references that were never
        // assigned.
        if (component == null) return;

        component.gameObject.SetActive(true);
    }

    /// <summary>
    /// オブジェクトを有効にする.
    /// </summary>
    public static void Activate(GameObject game_object)
    {
        if (game_object == null) return;

        game_object.SetActive(true);
    }

    /// <summary>
    /// コンポーネントのオブジェクトを無効にする.
    /// </summary>
    public static void Deactivate(Component component)
    {
        if (component == null) return;

        component.gameObject.SetActive(false);
    }

    /// <summary>
    /// オブジェクトを無効にする.
    /// </summary>
    public static void Deactivate(GameObject game_object)
    {
        if (game_object == null) return;

        game_object.SetActive(false);
    }

    /// <summary>
    /// Resources のPrefabを親の下に生成する.
    /// </summary>
    public static GameObject CreateGameObject(string path, Transform parent)
    {
        // Load returns null when no prefab exists at the path, and Instantiate then throws.
        return Object.Instantiate(Resources.Load<GameObject>(path), parent);
    }

    /// <summary>
    /// 重みに応じてインデックスを抽選する(抽選対象が無ければ-1).
    /// </summary>
    public static int GetLotteryIndex(int[] weights)
    {
        var total = 0;
        for (var i = 0; i < weights.Length; ++i)
        {
            // Weights of zero or below are skipped in both passes, so they never win and do not
            // widen the range.
            if (weights[i] > 0) total += weights[i];
        }

        // An empty array, or one whose weights are all zero or negative, returns -1 before any
        // draw.
        if (total <= 0) return -1;

        // Random.Range with ints excludes the upper bound, so value lies in 0 to total-1. For
        // example, weights {2, 0, 3} give a total of 5. A value of 0 or 1 returns 0. A value from
        // 2 to 4 skips index 1, drops to 0 to 2 after subtracting 2, and returns 2.
        var value = Random.Range(0, total);
        for (var i = 0; i < weights.Length; ++i)
        {
            if (weights[i] <= 0) continue;

            if (value < weights[i]) return i;

            value -= weights[i];
        }

        return -1;
    }

    /// <summary>
    /// 辞書から値を取得(無ければ既定値).
    /// </summary>
    public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue default_value = default(TValue))
    {
        TValue value;
        // A missing key gives default_value, which itself defaults to default(TValue): 0 for
        // numbers, null for references.
        return dictionary.TryGetValue(key, out value) ? value : default_value;
    }
}
