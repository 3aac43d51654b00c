/*
 * Closes a shooting round. BeginCallback plays a joy motion when the score reaches GoodScore.
 * Outside tutorial mode it also stores and saves a new best score. After WAIT_TIME seconds Update
 * switches to the result screen state.
 */
using System;
using UnityEngine;
using Main.Model;

namespace Main.MiniGame
{
	/// <summary>
	/// ラウンド終了後の結果の状態クラス
	/// </summary>
	public class ShootingResultState : IMiniGameState
	{
		private Action<Define.Shooting.StateEnum> mChangeStateCallback;	// ステート切り替え用デリゲート
		private ShootingUIController mShootingUIController;				// UI
		private ShootingPlayerController mPlayerController;				// プレイヤー
		/// <summary>
		/// When true the score is never written to the user data.
		/// </summary>
		private bool mIsTutorial;										// 練習モードか

		/// <summary>
		/// リザルト画面までの秒数
		/// </summary>
		private static readonly float WAIT_TIME = 2.0f;

		/// <summary>
		/// Seconds left before the switch; it is reset on every entry.
		/// </summary>
		private float mTime;											// 残り時間

		/// <summary>
		/// 喜びモーションが再生されるスコア
		/// </summary>
		public int GoodScore { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ShootingResultState(
			Action<Define.Shooting.StateEnum> callback,
			ShootingUIController ui_controller,
			ShootingPlayerController player_controller,
			bool is_tutorial)
		{
			this.mChangeStateCallback = callback;
			this.mShootingUIController = ui_controller;
			this.mPlayerController = player_controller;
			this.mIsTutorial = is_tutorial;
		}

		/// <summary>
		/// 開始：基準以上なら喜び、練習でなければ最高スコアを残す
		/// </summary>
		public void BeginCallback()
		{
			var score = mShootingUIController.Score;
			// GoodScore is 0 unless set, and then any score of 0 or more plays the joy motion.
			if (score >= GoodScore)
			{
				mPlayerController.UpdateAnimation(Define.Action.Id.Joy, Define.Action.Id.Idle);
			}

			// Only a strictly higher score replaces the best, so a tie does not save.
			if (!mIsTutorial && score > SingletonMonoBehaviour<UserManager>.Instance.User.ShootingBestScore)
			{
				SingletonMonoBehaviour<UserManager>.Instance.User.ShootingBestScore = score;
				// The user data is saved right after the new best is set.
				SingletonMonoBehaviour<UserManager>.Instance.Save();
			}

			// Two seconds then pass before the result screen opens.
			mTime = WAIT_TIME;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update()
		{
			mTime -= Time.deltaTime;
			if (mTime <= 0.0f)
			{
				// Once mTime reaches zero the state changes to ResultUI.
				mChangeStateCallback(Define.Shooting.StateEnum.ResultUI);
			}
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void EndCallback()
		{
		}

		/// <summary>
		/// ボタンが押された時
		/// </summary>
		public void InputButtonDownCallback(InputButtonModel buttons)
		{
		}

		/// <summary>
		/// ボタンが離された時
		/// </summary>
		public void InputButtonUpCallback(InputButtonModel buttons)
		{
		}

		/// <summary>
		/// 左スティックが操作されている時
		/// </summary>
		public void InputAnalogStickLCallback(Vector2 state)
		{
		}

		/// <summary>
		/// 左スティックが離された時
		/// </summary>
		public void InputAnalogStickLReleaseCallback()
		{
		}
	}
}
