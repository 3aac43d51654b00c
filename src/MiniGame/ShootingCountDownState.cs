/*
 * Counts down before a shooting round and then hands control to the Play state. BeginCallback
 * resets every target and shows the starting count. Update lowers the timer each frame and shows
 * the remaining whole seconds. EndCallback clears the display.
 */
using System;
using UnityEngine;

namespace Main.MiniGame
{
	/// <summary>
	/// 開始前のカウントダウンの状態クラス
	/// </summary>
	public class ShootingCountDownState : IMiniGameState
	{
		/// <summary>
		/// Each target is reset in BeginCallback.
		/// </summary>
		private ShootingTargetController[] mShootingTargetControllers;	// 的のコントローラー
		private ShootingUIController mShootingUIController;				// UI
		private Action<Define.Shooting.StateEnum> mChangeStateCallback;	// ステート切り替え用デリゲート

		/// <summary>
		/// カウントダウンの秒数
		/// </summary>
		private static readonly float COUNT_DOWN_TIME = 3.0f;

		/// <summary>
		/// Seconds left; it is refilled every time the state begins.
		/// </summary>
		private float mTime;											// 残り時間

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ShootingCountDownState(
			ShootingTargetController[] controllers,
			ShootingUIController ui_controller,
			ShootingPlayerController player_controller,
			Action<Define.Shooting.StateEnum> callback,
			bool is_tutorial)
		{
			this.mShootingTargetControllers = controllers;
			this.mShootingUIController = ui_controller;
			this.mChangeStateCallback = callback;
		}

		/// <summary>
		/// 開始：的を下げて準備し、カウントを始める
		/// </summary>
		public void BeginCallback()
		{
			for (int i = 0; i < mShootingTargetControllers.Length; i++)
			{
				// Initialize lowers each target, so no target is left up from an earlier round.
				mShootingTargetControllers[i].Initialize(mShootingUIController);
			}

			mTime = COUNT_DOWN_TIME;
			// CeilToInt rounds up, so 3.0 shows 3.
			mShootingUIController.SetCountDown(Mathf.CeilToInt(mTime));
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update()
		{
			mTime -= Time.deltaTime;
			// As an example, 2.4 seconds left shows 3 and 0.6 shows 1, while a small negative
			// value such as -0.01 rounds to 0.
			mShootingUIController.SetCountDown(Mathf.CeilToInt(mTime));

			if (mTime <= 0.0f)
			{
				// After the switch to Play, this state's EndCallback sets the display to 0.
				mChangeStateCallback(Define.Shooting.StateEnum.Play);
			}
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void EndCallback()
		{
			// Shows 0 whatever value the last frame left.
			mShootingUIController.SetCountDown(0);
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
