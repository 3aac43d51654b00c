/*
 * Runs the timed shooting round. Every POP_INTERVAL seconds a lowered target pops up, and one in
 * BONUS_RATE of them is a bonus. The left stick moves the cursor among five targets and the use
 * button fires at the target under it. Hitting a bonus target switches to the Bonus state, and the
 * round ends in Result when the timer runs out.
 */
using System;
using UnityEngine;
using Main.Sound;

namespace Main.MiniGame
{
	/// <summary>
	/// 的が一つずつ上がり、スティックで狙って撃つ状態クラス
	/// </summary>
	public class ShootingPlayState : IMiniGameState
	{
		private ShootingTargetController[] mShootingTargetControllers;	// 的のコントローラー
		private ShootingUIController mShootingUIController;				// UI
		private ShootingPlayerController mPlayerController;				// プレイヤー
		private Action<Define.Shooting.StateEnum> mChangeStateCallback;	// ステート切り替え用デリゲート

		/// <summary>
		/// ラウンドの秒数
		/// </summary>
		private static readonly float ROUND_TIME = 30.0f;

		/// <summary>
		/// 的が上がる間隔
		/// </summary>
		private static readonly float POP_INTERVAL = 1.0f;

		/// <summary>
		/// ボーナスの的になる確率(1/n)
		/// </summary>
		private static readonly int BONUS_RATE = 5;

		/// <summary>
		/// Floor of 90.0 is 90, so stick input is snapped in 90-degree steps.
		/// </summary>
		private readonly static float SPLIT_ANGLE = Mathf.Floor(90.0f);
		/// <summary>
		/// Raw stick values are divided by this, so full deflection comes to about 1.
		/// </summary>
		private readonly static float STICK_INPUT_MAX = 32767.0f;

		private int mUseButton;											// 使用するボタン
		private int mCurrentTargetId;									// 現在指定している的のID
		private float mRemainTime;										// ラウンドの残り時間
		private float mPopTime;											// 次に的が上がるまでの時間

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ShootingPlayState(
			ShootingTargetController[] controllers,
			ShootingUIController ui_controller,
			ShootingPlayerController player_controller,
			Action<Define.Shooting.StateEnum> callback,
			bool is_tutorial)
		{
			this.mShootingTargetControllers = controllers;
			this.mShootingUIController = ui_controller;
			this.mPlayerController = player_controller;
			this.mChangeStateCallback = callback;
			// The remaining time is set only here, so leaving for Bonus and coming back keeps the
			// time already used.
			this.mUseButton = 12;

			// ボーナスタイムから戻った時は続きから
			this.mRemainTime = ROUND_TIME;
		}

		/// <summary>
		/// 開始
		/// </summary>
		public void BeginCallback()
		{
			// Plays the shoot start motion and then the shoot idle motion.
			mPlayerController.UpdateAnimation(Define.Action.Id.ShootStart, Define.Action.Id.ShootIdle);

			//中央を狙う
			for (int i = 0; i < mShootingTargetControllers.Length; i++)
			{
				mShootingTargetControllers[i].HideCursor();
			}
			mCurrentTargetId = Define.Shooting.CENTER_TARGET_ID;
			// The cursor starts on the center target after every other cursor is hidden.
			mShootingTargetControllers[mCurrentTargetId].ShowCursor();

			// Zero makes the first Update pop a target at once.
			mPopTime = 0.0f;
			// mRemainTime is not reset here, so the timer shows what is left of the round.
			mShootingUIController.UpdateTimer(mRemainTime);
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update()
		{
			// As an example, 30 seconds gives about 30 pop attempts, one per second, if a lowered
			// target is free each time.
			mRemainTime -= Time.deltaTime;
			mShootingUIController.UpdateTimer(mRemainTime);

			//ラウンド終了
			if (mRemainTime <= 0.0f)
			{
				// Returning right after the switch stops a target from popping once the round has
				// ended.
				mChangeStateCallback(Define.Shooting.StateEnum.Result);
				return;
			}

			// The pop timer is refilled to exactly one interval, not topped up by the overshoot.
			mPopTime -= Time.deltaTime;
			if (mPopTime <= 0.0f)
			{
				mPopTime = POP_INTERVAL;
				PopUpTarget();
			}
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void EndCallback()
		{
			//上げた的を下げる
			for (int i = 0; i < mShootingTargetControllers.Length; i++)
			{
				// TargetDown does nothing for a target that is already down, so lowering all of
				// them is harmless.
				mShootingTargetControllers[i].TargetDown();
			}
			// Only the current target can have its cursor shown, so hiding that one clears the
			// cursor.
			mShootingTargetControllers[mCurrentTargetId].HideCursor();

			//プレイヤーの球を全破棄し、狙いを終える
			mPlayerController.UnitController.ClearEvent();
			mPlayerController.UpdateAnimation(Define.Action.Id.ShootEnd, Define.Action.Id.Idle);
		}

		/// <summary>
		/// ボタンが押された時
		/// </summary>
		public void InputButtonDownCallback(InputButtonModel buttons)
		{
			// Only the use button fires; other buttons are ignored.
			if (!buttons.Has(mUseButton))
			{
				return;
			}

			//玉発射アニメーション再生中なら処理しない
			if (mPlayerController.UnitController.IsPlaying(Define.Action.Id.Shoot) == true)
			{
				return;
			}

			//的が下がるアニメーション中なら、処理しない
			var target = mShootingTargetControllers[mCurrentTargetId];
			// Shots at a target playing its lowering animation are ignored; no sound or motion
			// plays.
			if (target.CurrentTargetAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash == ShootingTargetController.DOWN_ANIMATION)
			{
				return;
			}

			// The shot sound and motion play even if the target is down, so a shot can miss.
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(8010200);
			mPlayerController.UpdateAnimation(Define.Action.Id.Shoot, Define.Action.Id.ShootIdle);

			//ボーナスの的に当たったらボーナスタイム
			bool is_bonus = target.IsUp && target.TargetType == Define.Shooting.TargetEnum.Bonus;
			target.InputButtonDownCallback(buttons);
			if (is_bonus)
			{
				// Bonus is entered only after the hit has been scored.
				mChangeStateCallback(Define.Shooting.StateEnum.Bonus);
			}
		}

		/// <summary>
		/// ボタンが離された時
		/// </summary>
		public void InputButtonUpCallback(InputButtonModel buttons)
		{
		}

		/// <summary>
		/// 左スティックが操作されている時：ボーナスタイムと同じ向きで的を選ぶ
		/// </summary>
		public void InputAnalogStickLCallback(Vector2 state)
		{
			// Example: a raw value of (32767, 0) becomes (1, 0).
			Vector2 inputVector = new Vector2(state.x / STICK_INPUT_MAX, state.y / STICK_INPUT_MAX);
			Vector2 stick_vector = Vector2.zero;
			if (inputVector.magnitude > 0)
			{
				// An exactly zero input skips snapping and leaves stick_vector at zero, so no
				// target is picked.
				stick_vector = ShootingBonusState.SnapAngle(inputVector, SPLIT_ANGLE * Mathf.Deg2Rad);
			}

			// x is checked before y, so a snapped vector with both parts non-zero picks by x.
			if (stick_vector.x > 0)
			{
				UpdateCursor(Define.Shooting.RIGHTBACK_TARGET_ID);
			}
			else if (stick_vector.x < 0)
			{
				UpdateCursor(Define.Shooting.LEFTFRONT_TARGET_ID);
			}
			else if (stick_vector.y > 0)
			{
				UpdateCursor(Define.Shooting.LEFTBACK_TARGET_ID);
			}
			else if (stick_vector.y < 0)
			{
				UpdateCursor(Define.Shooting.RIGHTFRONT_TARGET_ID);
			}
		}

		/// <summary>
		/// 左スティックが離された時
		/// </summary>
		public void InputAnalogStickLReleaseCallback()
		{
			// Releasing the stick always sends the cursor back to the center target.
			UpdateCursor(Define.Shooting.CENTER_TARGET_ID);
		}

		/// <summary>
		/// 下がっている的から一つ選んで上げる
		/// </summary>
		private void PopUpTarget()
		{
			var candidates = new System.Collections.Generic.List<ShootingTargetController>();
			for (int i = 0; i < mShootingTargetControllers.Length; i++)
			{
				var info = mShootingTargetControllers[i].CurrentTargetAnimator.GetCurrentAnimatorStateInfo(0);
				// A candidate must be down and its current animation must have reached its end, so
				// a target still lowering is skipped.
				if (!mShootingTargetControllers[i].IsUp && info.normalizedTime >= 1.0f)
				{
					candidates.Add(mShootingTargetControllers[i]);
				}
			}

			// When every target is up or still moving, nothing pops this interval.
			if (candidates.Count == 0)
			{
				return;
			}

			// Random.Range over ints excludes the top value, so 0 to 4 is drawn and 0 (one chance
			// in 5) makes a bonus target.
			var type = UnityEngine.Random.Range(0, BONUS_RATE) == 0 ? Define.Shooting.TargetEnum.Bonus : Define.Shooting.TargetEnum.Normal;
			// A lowered target is picked at random, each with the same chance.
			candidates[UnityEngine.Random.Range(0, candidates.Count)].SetTargetPopUp(type);
		}

		/// <summary>
		/// 狙う的の変更
		/// </summary>
		private void UpdateCursor(int target_id)
		{
			// Without this early return the cursor just shown would be hidden again by the
			// HideCursor line below.
			if (mCurrentTargetId == target_id)
			{
				return;
			}

			mShootingTargetControllers[target_id].ShowCursor();
			mShootingTargetControllers[mCurrentTargetId].HideCursor();
			mCurrentTargetId = target_id;
		}
	}
}
