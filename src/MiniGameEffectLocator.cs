using UnityEngine;

/// <summary>
/// ミニゲーム用汎用エフェクト配置クラス
/// </summary>
public class MiniGameEffectLocator : MonoBehaviour
{
	// =====================================================================
	//internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// 表示するエフェクトのリソース名ID（？？？？番の部分）
	/// </summary>
	[Tooltip("エフェクトのPrefab名(eff_以下の数字)")]
	[SerializeField]
	private int mEffectId = 100010000;
	#endregion

	private EffectController mEffectController;		// エフェクトコントローラのキャッシュ
	/// <summary>
	/// Set from the factory callback and cleared on the next Update, so the first positioning and
	/// play happen on the main update.
	/// </summary>
	private bool mCanInitialize;						// エフェクトのGameObjectの生成完了フラグ

	/// <summary>
	/// 大きさの変更
	/// </summary>
	/// <param name="scale">変更したい大きさ</param>
	public void SetScale(Vector3 scale)
	{
		transform.localScale = scale;
	}

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
        //エフェクトの生成
        SingletonMonoBehaviour<EffectFactory>.Instance.Create (mEffectId, (effect) => 
		{
			//生成結果をキャッシュに入れて終了する
			if (effect == null)
			{
				// If creation fails the controller stays null, and Update and the enable and
				// disable handlers do nothing.
				return;
			}
			mEffectController = effect;               
			mCanInitialize = true;
			return;
		}, false);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		//エフェクト情報がヌルである場合は、なにもしない
		if (mEffectController == null)
		{
			return;
		}

		//生成直後なら初期化を行う
		if (mCanInitialize == true)
		{
			LateInitialize();
		}

		//エフェクトの位置をこのオブジェクトに追随させる
		mEffectController.SetPosition(transform.position);
	}

	/// <summary>
	/// オブジェクトが非アクティブ状態になった際の処理
	/// </summary>
	void OnDisable()
	{
		//エフェクトが生成済み時にエフェクトを止めておく
		if (mEffectController != null)
		{
			// Stop and Play follow this object's active state once the effect exists. Before that
			// they are skipped, and LateInitialize starts playback.
			mEffectController.Stop(true);
		}
	}

	/// <summary>
	/// オブジェクトがアクティブ状態になった際の処理
	/// </summary>
	void OnEnable()
	{
		//エフェクトが生成済み時にエフェクトを再生しておく
		if (mEffectController != null)
		{
			mEffectController.Play(true);
		}   
	}

	/// <summary>
	/// オブジェクトが破棄された際の処理
	/// </summary>
	void OnDestroy()
	{
		//エフェクトが生成済み時にエフェクトを止めておく
		if (mEffectController != null)
		{
			mEffectController.Stop(true);
		}
	}

	/// <summary>
	/// エフェクトを再生に必要な処理を行う
	/// </summary>
	void LateInitialize()
	{
		//初期化用のフラグを折っておく
		mCanInitialize = false;
		//エフェクトの位置をこのオブジェクトに追随させる
		mEffectController.SetPosition(transform.position);
		//エフェクトを再生する
		mEffectController.Play(true);
	}
}
