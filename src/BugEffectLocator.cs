/*
 * Attaches a glow effect to this object. Start requests the effect from the factory and, when it
 * arrives, positions and plays it; Update then keeps it following this transform. Enabling the
 * object plays the effect again, and disabling or destroying the object stops it.
 */
using UnityEngine;

/// <summary>
/// 昆虫のエフェクト用.
/// </summary>
public class BugEffectLocator : MonoBehaviour
{
    /// <summary>
    /// エフェクト.
    /// </summary>
    private EffectController mEffectController = null;

    /// <summary>
    /// Editor-set id of the effect prefab, passed to the effect factory.
    /// </summary>
    [SerializeField]
    [Tooltip("エフェクトのPrefab名(eff_以下の数字)")]
    private int mEffectId = 100010000;

    /// <summary>
    /// スケールを設定.
    /// </summary>
    public void SetScale(Vector3 scale)
    {
        this.transform.localScale = scale;
    }

    /// <summary>
    /// 開始.
    /// </summary>
    private void Start()
    {
        // 光るエフェクトの設置.
        SingletonMonoBehaviour<EffectFactory>.Instance.Create(mEffectId, (effect) => {
            // If the callback delivers no effect, nothing is stored and every other handler skips
            // the effect.
            if (effect == null) return;

            // エフェクトコントローラーを格納.
            mEffectController = effect;

            // 位置を格納.
            mEffectController.SetPosition(this.transform.position);

            // 再生.
            mEffectController.Play(true);
        }, false);
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        // 位置を格納.
        if (mEffectController != null)
        {
            mEffectController.SetPosition(this.transform.position);
        }
    }

    /// <summary>
    /// 無効になったとき.
    /// </summary>
    private void OnDisable()
    {
        // 停止.
        if (mEffectController != null)
        {
            mEffectController.Stop(true);
        }
    }

    /// <summary>
    /// 有効になったとき.
    /// </summary>
    private void OnEnable()
    {
        // 再生.
        if (mEffectController != null)
        {
            // On first activation OnEnable runs before Start, when the effect does not exist yet,
            // which is why this null check is needed.
            mEffectController.Play(true);
        }
    }

    /// <summary>
    /// 破壊時.
    /// </summary>
    private void OnDestroy()
    {
        // 停止.
        if (mEffectController != null)
        {
            mEffectController.Stop(true);
        }
    }
}
