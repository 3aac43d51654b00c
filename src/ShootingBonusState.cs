/*
 * Runs the timed bonus round of the shooting game: a countdown starting at BONUS_TIME keeps every
 * target raised, the left stick picks a target, and the fire button shoots at it. Stick input is
 * snapped to four directions, each mapped to one target ID, and releasing the stick goes back to
 * the center target. When time runs out the state asks for Play, and EndCallback lowers the
 * targets, ends the bonus UI and clears the player's shots.
 */
using System;
using UnityEngine;

public class ShootingBonusState : IMiniGameState
{
	private ShootingTargetController[] mShootingTargetControllers;	// 的のコントローラー
	private ShootingUIController mShootingUIController;				// UI
	private ShootingPlayerController mPlayerController;				// プレイヤー
	private Action<Define.Shooting.StateEnum> mChangeStateCallback;	// ステート切り替え用デリゲート

	/// <summary>
	/// A 90 degree split divides the stick circle into four sectors for SnapAngle.
	/// </summary>
	private readonly static float SPLIT_ANGLE = Mathf.Floor(90.0f);
	/// <summary>
	/// Raw stick values are divided by this to get roughly -1 to 1 per axis.
	/// </summary>
	private readonly static float STICK_INPUT_MAX = 32767.0f;

	private int mUseButton;											// 使用するボタン
	/// <summary>
	/// This is an index into the target array; UpdateCursor keeps it pointing at the target that
	/// shows the cursor.
	/// </summary>
	private int mCurrentTargetId;									// 現在指定している的のID

	/// <summary>
	/// Holds the remaining bonus time, counting down from BONUS_TIME.
	/// </summary>
	private float mDeltaTime;										// デルタタイム計算用

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="controllers">的のコントローラー配列</param>
	/// <param name="ui_controller">ラウンドのUI</param>
	/// <param name="player_controller">プレイヤーのコントローラー</param>
	/// <param name="callback">ステート切り替え用デリゲート</param>
	public ShootingBonusState(
		ShootingTargetController[] controllers,
		ShootingUIController ui_controller,
		ShootingPlayerController player_controller, 
		Action<Define.Shooting.StateEnum> callback)
	{
		this.mShootingTargetControllers = controllers;
		this.mShootingUIController = ui_controller;
		this.mPlayerController = player_controller;
		this.mChangeStateCallback = callback;

		this.mUseButton = 12;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void BeginCallback()
	{
		//ボーナスタイム処理開始
		mDeltaTime = Define.Shooting.BONUS_TIME;
		mShootingUIController.SetBonusTime();

		//プレイヤーの画像をターゲットを狙う状態のアニメーションに切り替える
		mPlayerController.UpdateAnimation(Define.Action.Id.ShootStart, Define.Action.Id.ShootIdle);

		//初期位置
		mCurrentTargetId = 0;
		//SE
		SingletonMonoBehaviour<Main.Sound.SoundManager>.Instance.PlayOneShotSE(9000900);
		//0度を指すように変更
		UpdateCursor(Define.Shooting.CENTER_TARGET_ID);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		//DeltaTimeの計算
		mDeltaTime -= Time.deltaTime;
		//ボーナスタイムのタイマーの表示
		mShootingUIController.UpdateTimer(mDeltaTime);

		//ボーナスタイム終了
		if(mDeltaTime <= 0.0f)
		{
			mChangeStateCallback(Define.Shooting.StateEnum.Play);
			// Returning at once matters: the callback has already run EndCallback, which lowered
			// all targets, and the loop below would raise them again.
			return;
		}
		
		//的を全て上げておく
		for (int i = 0; i < mShootingTargetControllers.Length; i++)
		{
			//的を上げる
			mShootingTargetControllers[i].SetTargetPopUp(Define.Shooting.TargetEnum.BonusTime);
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void EndCallback()
	{
		//的を全て下げておく
		for (int i = 0; i < mShootingTargetControllers.Length; i++)
		{
			mShootingTargetControllers[i].TargetDown();
		}

		//背景の画像をひとつ上に戻す
		mShootingUIController.ResetBonusImage();
		//ボーナスタイムのUIを終了
		mShootingUIController.EndBonusTime();

        //プレイヤーの球を全破棄
        mPlayerController.UnitController.ClearEvent();
		//プレイヤーの画像をターゲット選択状態にする
		mPlayerController.UpdateAnimation(Define.Action.Id.ShootEnd, Define.Action.Id.Idle);
	}

	/// <summary>
	/// ボタンが押された時に呼ばれる
	/// </summary>
	/// <param name="buttons">押されたボタンのアクセスするための入れ物</param>
	public void InputButtonDownCallback(InputButtonModel buttons)
	{
		//B入力
		if (buttons.Has(mUseButton))
		{
            //玉発射アニメーション再生中なら処理しない
            if (mPlayerController.UnitController.IsPlaying(Define.Action.Id.Shoot) == true)
            {
                return;
            }

			//的が下がるアニメーション中なら、処理しない
			if (mShootingTargetControllers[mCurrentTargetId].CurrentTargetAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash
				== ShootingTargetController.DOWN_ANIMATION)
			{
				// A shot is ignored while the selected target's animator is in its down state on
				// layer 0.
				return;
			}
			
			//SE
			SingletonMonoBehaviour<Main.Sound.SoundManager>.Instance.PlayOneShotSE(8010200);
			//プレイヤーの画像をターゲットを狙う状態のアニメーションに切り替える
			mPlayerController.UpdateAnimation(Define.Action.Id.Shoot, Define.Action.Id.ShootIdle);

			//ボタン入力判定関数を呼ぶ
			mShootingTargetControllers[mCurrentTargetId].InputButtonDownCallback(buttons);
		}
	}

	/// <summary>
	/// ボタンが離された時に呼ばれる
	/// </summary>
	/// <param name="buttons">離されたボタンにアクセスするための入れ物</param>
	public void InputButtonUpCallback(InputButtonModel buttons)
	{
	}
	
	/// <summary>
	/// 左スティックが操作されている時に呼ばれる
	/// </summary>
	/// <param name="state">スティックの向きベクトル</param>
	public void InputAnalogStickLCallback(Vector2 state)
	{
		//スティック入力値判定
		Vector2 inputVector = new Vector2(state.x / STICK_INPUT_MAX, state.y / STICK_INPUT_MAX);
		//スティックの傾きの格納変数
		Vector2 stick_vector = Vector2.zero;
		
		//スティックの傾きの判定と前後左右の判別
		if (inputVector.magnitude > 0)
		{
			//補正する角度を入れておく
			stick_vector = SnapAngle(inputVector, SPLIT_ANGLE * Mathf.Deg2Rad);
		}
		
		//前後左右の判定
		if (stick_vector.x > 0)
		{
			// x is tested first, so a vector snapped to (1,0) or (-1,0) selects by x. Only (0,±1)
			// reaches the y branches, and (0,0) changes nothing.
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
	/// スティックのRelease判定
	/// </summary>
	public void InputAnalogStickLReleaseCallback()
	{
		//ロックオンする的の指定
		UpdateCursor(Define.Shooting.CENTER_TARGET_ID);
	}
	
	/// <summary>
	/// 指定した角度に補正する関数
	/// </summary>
	/// <param name="vec">補正値</param>
	/// <param name="angle_size">補正する角度</param>
	/// <returns>補正した後のベクトル値</returns>
	public static Vector2 SnapAngle(Vector2 vec, float angle_size)
	{
		//Atan2関数で値を取ってくる。
		float angle = Mathf.Atan2(vec.y, vec.x);
		
		//指定された角度に丸める
		int angleNo = Mathf.RoundToInt(angle / angle_size);
		// Example with stick input (0.9, 0.3): the angle is about 0.32 rad, and dividing by π/2
		// gives about 0.2, which rounds to 0. x is then cos 0 times the magnitude 0.95, which
		// rounds to 1, and the result is (1,0).
		float snapAngle = angleNo * angle_size;
		
		//指定した角度に補正
		float x = Mathf.Cos(snapAngle) * vec.magnitude;
		// The final rounding acts as a dead zone: a magnitude under 0.5, such as 0.4 straight
		// right, rounds to (0,0) and leaves the target unchanged.
		float y = Mathf.Sin(snapAngle) * vec.magnitude;
		
		//Round処理を行った値を返す
		return new Vector2(Mathf.Round(x), Mathf.Round(y));
	}

	/// <summary>
	/// 現在の的の見た目の変更
	/// </summary>
	/// <param name="target_id">Idによって正面か背後か判定する為に必要</param>
	private void UpdateCursor(int target_id)
	{
		// Without this check, picking the current target again would call ShowCursor and then
		// HideCursor on the same target.
		if(mCurrentTargetId == target_id)
		{
			return;
		}

		mShootingTargetControllers[target_id].ShowCursor();
		mShootingTargetControllers[mCurrentTargetId].HideCursor();
		mCurrentTargetId = target_id;
	}
}
