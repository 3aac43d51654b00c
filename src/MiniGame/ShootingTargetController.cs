/*
 * Controls one shooting target: whether it is up, what type it is, its cursor and its score.
 * SetTargetPopUp raises a lowered target with a type, and Update lowers Normal and Bonus targets
 * after mUpTime seconds. A hit arrives through InputButtonDownCallback, which adds SCORES[type] to
 * the UI score and lowers the target. The play state reads IsUp, TargetType and the animator to
 * choose which targets to pop or shoot.
 */
using UnityEngine;
using Main.Sound;

/// <summary>
/// シューティングの的
/// </summary>
public class ShootingTargetController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// 的のアニメーター
	/// </summary>
	[SerializeField]
	private Animator mTargetAnimator = null;

	/// <summary>
	/// 狙っている時のカーソル
	/// </summary>
	[SerializeField]
	private GameObject mCursorObject = null;

	/// <summary>
	/// 通常の的とボーナスの的が上がっている時間
	/// </summary>
	[SerializeField]
	private float mUpTime = 2.0f;

	/// <summary>
	/// 的が上がるアニメーション
	/// </summary>
	private static readonly string UP_STATE = "Up";

	/// <summary>
	/// 的が下がるアニメーション
	/// </summary>
	private static readonly string DOWN_STATE = "Down";

	/// <summary>
	/// 的の種類ごとの点数
	/// </summary>
	private static readonly int[] SCORES = { 10, 30, 10 };

	/// <summary>
	/// 当たった時のSE
	/// </summary>
	private static readonly int HIT_SE = 8010300;
	#endregion

	// =====================================================================
	// private
	// =====================================================================
	#region private
	/// <summary>
	/// UI
	/// </summary>
	private ShootingUIController mUIController = null;

	/// <summary>
	/// 上がってからの時間
	/// </summary>
	private float mTime = 0.0f;
	#endregion

	// =====================================================================
	// public
	// =====================================================================
	#region public
	/// <summary>
	/// 下がるアニメーションのハッシュ
	/// </summary>
	public static readonly int DOWN_ANIMATION = Animator.StringToHash(DOWN_STATE);

	/// <summary>
	/// 的のアニメーターのプロパティ
	/// </summary>
	public Animator CurrentTargetAnimator
	{
		// Callers read this animator's state to tell whether the target is lowering or has
		// settled.
		get { return mTargetAnimator; }
	}

	/// <summary>
	/// 上がっているか
	/// </summary>
	public bool IsUp { get; private set; }

	/// <summary>
	/// 的の種類
	/// </summary>
	public Define.Shooting.TargetEnum TargetType { get; private set; }

	/// <summary>
	/// 初期化：的を下げてUIを受け取る
	/// </summary>
	public void Initialize(ShootingUIController ui_controller)
	{
		// The UI kept here receives the score on each hit.
		mUIController = ui_controller;
		IsUp = false;
		// Playing Down at normalized time 1.0 jumps to the end of the lowering animation, so the
		// target shows down at once and counts as settled for popping.
		mTargetAnimator.Play(DOWN_STATE, 0, 1.0f);
		// A reset target never keeps a cursor from an earlier round.
		HideCursor();
	}

	/// <summary>
	/// 的を上げる(上がっている、または下がっている途中なら何もしない)
	/// </summary>
	public void SetTargetPopUp(Define.Shooting.TargetEnum type)
	{
		var info = mTargetAnimator.GetCurrentAnimatorStateInfo(0);
		// A target that is up, or still partway through lowering, is left as it is.
		if (IsUp || (info.shortNameHash == DOWN_ANIMATION && info.normalizedTime < 1.0f))
		{
			return;
		}

		IsUp = true;
		TargetType = type;
		// The up timer restarts on each pop, so each pop gets the full mUpTime.
		mTime = 0.0f;
		mTargetAnimator.Play(UP_STATE);
	}

	/// <summary>
	/// 的を下げる
	/// </summary>
	public void TargetDown()
	{
		// Lowering a target that is already down does nothing, so the lowering animation does not
		// restart.
		if (!IsUp)
		{
			return;
		}

		IsUp = false;
		mTargetAnimator.Play(DOWN_STATE);
	}

	/// <summary>
	/// カーソルを表示
	/// </summary>
	public void ShowCursor()
	{
		// Showing and hiding the cursor does not change IsUp or the animation.
		SystemUtility.Activate(mCursorObject);
	}

	/// <summary>
	/// カーソルを非表示
	/// </summary>
	public void HideCursor()
	{
		SystemUtility.Deactivate(mCursorObject);
	}

	/// <summary>
	/// 撃たれた時：上がっていれば点数を入れて下がる
	/// </summary>
	public void InputButtonDownCallback(InputButtonModel buttons)
	{
		// A shot at a lowered target scores nothing.
		if (!IsUp)
		{
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(HIT_SE);
		// The type's int value picks the score; for example a type whose value is 1 gives 30
		// points.
		mUIController.AddScore(SCORES[(int)TargetType]);
		// Lowering right after the score sets IsUp to false, so a second shot at this target
		// scores nothing.
		TargetDown();
	}
	#endregion

	// =====================================================================
	// unity
	// =====================================================================
	#region unity
	/// <summary>
	/// 更新処理：通常とボーナスの的はしばらくすると下がる
	/// </summary>
	void Update()
	{
		// BonusTime targets stay up until something else lowers them.
		if (!IsUp || TargetType == Define.Shooting.TargetEnum.BonusTime)
		{
			return;
		}

		mTime += Time.deltaTime;
		// With the default mUpTime of 2.0, a target popped and not hit goes down after about 2
		// seconds.
		if (mTime >= mUpTime)
		{
			TargetDown();
		}
	}
	#endregion
}
