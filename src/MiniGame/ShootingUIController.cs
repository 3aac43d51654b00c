using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シューティングのUI
/// </summary>
public class ShootingUIController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// カウントダウンの数字
	/// </summary>
	[SerializeField]
	private Text mCountDownText = null;

	/// <summary>
	/// スコア
	/// </summary>
	[SerializeField]
	private Text mScoreText = null;

	/// <summary>
	/// 残り時間
	/// </summary>
	[SerializeField]
	private Text mTimerText = null;

	/// <summary>
	/// ボーナスタイムの表示
	/// </summary>
	[SerializeField]
	private GameObject mBonusObject = null;

	/// <summary>
	/// ボーナスタイムの背景の画像
	/// </summary>
	[SerializeField]
	private GameObject mBonusImage = null;

	/// <summary>
	/// リザルトの画面
	/// </summary>
	[SerializeField]
	private GameObject mResultObject = null;

	/// <summary>
	/// リザルトのスコア
	/// </summary>
	[SerializeField]
	private Text mResultScoreText = null;
	#endregion

	// =====================================================================
	// public
	// =====================================================================
	#region public
	/// <summary>
	/// スコアのプロパティ
	/// </summary>
	public int Score { get; private set; }

	/// <summary>
	/// カウントダウンの数字を表示(0で非表示)
	/// </summary>
	public void SetCountDown(int count)
	{
		mCountDownText.text = count > 0 ? count.ToString() : string.Empty;
	}

	/// <summary>
	/// スコアを加算
	/// </summary>
	public void AddScore(int score)
	{
		Score += score;
		mScoreText.text = Score.ToString();
	}

	/// <summary>
	/// 残り時間の表示
	/// </summary>
	public void UpdateTimer(float seconds)
	{
		var text = Mathf.CeilToInt(Mathf.Max(0.0f, seconds)).ToString();
		if (mTimerText.text != text)
		{
			mTimerText.text = text;
		}
	}

	/// <summary>
	/// ボーナスタイムの表示を開始
	/// </summary>
	public void SetBonusTime()
	{
		SystemUtility.Activate(mBonusObject);
		SystemUtility.Activate(mBonusImage);
	}

	/// <summary>
	/// ボーナスタイムの背景の画像を戻す
	/// </summary>
	public void ResetBonusImage()
	{
		SystemUtility.Deactivate(mBonusImage);
	}

	/// <summary>
	/// ボーナスタイムの表示を終了
	/// </summary>
	public void EndBonusTime()
	{
		SystemUtility.Deactivate(mBonusObject);
	}

	/// <summary>
	/// リザルトの画面を表示
	/// </summary>
	public void ShowResult()
	{
		mResultScoreText.text = Score.ToString();
		SystemUtility.Activate(mResultObject);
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
		mScoreText.text = Score.ToString();
		SystemUtility.Deactivate(mBonusObject);
		SystemUtility.Deactivate(mBonusImage);
		SystemUtility.Deactivate(mResultObject);
	}
	#endregion
}
