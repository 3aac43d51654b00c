using UnityEngine;

/// <summary>
/// リトグラフィのUI(指カーソルとメダル)
/// </summary>
public class LithographyUIController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// 指カーソル
	/// </summary>
	[SerializeField]
	private Transform mFinger = null;

	/// <summary>
	/// 指カーソルのアニメーター
	/// </summary>
	[SerializeField]
	private Animator mFingerAnimator = null;

	/// <summary>
	/// メダル
	/// </summary>
	[SerializeField]
	private GameObject mMedal = null;

	/// <summary>
	/// メダルのアニメーター
	/// </summary>
	[SerializeField]
	private Animator mMedalAnimator = null;

	/// <summary>
	/// 指カーソルの移動時間
	/// </summary>
	private static readonly float FINGER_MOVE_TIME = 0.3f;

	/// <summary>
	/// 点滅のステート名
	/// </summary>
	private static readonly string BLINK_STATE = "Blink";

	/// <summary>
	/// 待機のステート名
	/// </summary>
	private static readonly string IDLE_STATE = "Idle";

	/// <summary>
	/// メダルのステート名
	/// </summary>
	private static readonly string MEDAL_STATE = "Completion";
	#endregion

	// =====================================================================
	// private
	// =====================================================================
	#region private
	/// <summary>
	/// 指カーソルの移動
	/// </summary>
	private Vector3QuinticEaser mFingerEaser = new Vector3QuinticEaser();

	/// <summary>
	/// 指カーソルが移動中か
	/// </summary>
	private bool mIsFingerMoving = false;
	#endregion

	// =====================================================================
	// public
	// =====================================================================
	#region public
	/// <summary>
	/// 指カーソルをすぐに置く
	/// </summary>
	public void SetFingerPosition(Vector3 position)
	{
		mIsFingerMoving = false;
		mFinger.position = position;
	}

	/// <summary>
	/// 指カーソルを滑らかに動かす
	/// </summary>
	public void SetNextFingerPosition(Vector3 position)
	{
		mFingerEaser.Setup(mFinger.position, position, FINGER_MOVE_TIME);
		mIsFingerMoving = true;
	}

	/// <summary>
	/// 指カーソルの点滅の切り替え
	/// </summary>
	public void SetFingerAnimation(bool is_blink)
	{
		mFingerAnimator.Play(is_blink ? BLINK_STATE : IDLE_STATE);
	}

	/// <summary>
	/// メダルを表示してアニメーションする
	/// </summary>
	public void ShowMedal()
	{
		SystemUtility.Activate(mMedal);
		mMedalAnimator.Play(MEDAL_STATE);
	}
	#endregion

	// =====================================================================
	// unity
	// =====================================================================
	#region unity
	/// <summary>
	/// 起動
	/// </summary>
	void Awake()
	{
		SystemUtility.Deactivate(mMedal);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		if (!mIsFingerMoving)
		{
			return;
		}

		mFingerEaser.Update();
		mFinger.position = mFingerEaser.EaseOut();
		mIsFingerMoving = !mFingerEaser.IsEnd();
	}
	#endregion
}
