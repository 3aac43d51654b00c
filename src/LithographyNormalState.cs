/*
 * Handles the part-picking phase of the lithography mini game. A cursor (the UI finger) walks
 * among the part controllers, and confirming a part hands control to the select state. Left and
 * right input moves to the nearest active part on that side, a click picks the part under the
 * pointer, and reset restores every part and clears the placed count. The chosen index is shared
 * with the select state through the contents controller's SelectPartIndex, which must be written
 * before the state change callback fires and is read back in BeginCallback when control returns.
 */
using System;
using UnityEngine;
using Main.MiniGame;
using Main.Sound;

/// <summary>
/// 操作中の状態クラス
/// </summary>
public class LithographyNormalState : IMiniGameState
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// UIコントローラー
	/// </summary>
	private LithographyUIController mUIController = null;
	/// <summary>
	/// パーツコントローラーの配列
	/// </summary>
	private LithographyPartController[] mPartControllers = null;
	/// <summary>
	/// BGコントローラー
	/// </summary>
	private LithographyBGController mBGController = null;
	/// <summary>
	/// 決定ボタン
	/// </summary>
	private static readonly int SUBMIT_BUTTON = 7;
	/// <summary>
	/// キャンセルボタン
	/// </summary>
	private static readonly int CANCEL_BUTTON = 8;
	/// <summary>
	/// リセットボタン
	/// </summary>
	private static readonly int RESET_BUTTON = 9;
	/// <summary>
	/// ステート変更時に呼ぶイベント
	/// </summary>
	private Action<Define.Lithography.StateEnum> mChangeStateCallback;

	/// <summary>
	/// カーソルの進む量
	/// </summary>
	private static readonly int VECTOR_EXTENSION = 20;
	#endregion

	// =====================================================================
	// private
	// =====================================================================
	#region private
    /// <summary>
    /// コンテンツコントローラー
    /// </summary>    
    private LithographyContentsController mContentsController = null;
	/// <summary>
	/// 現在選択しているパーツのインデックス
	/// </summary>
	private int mCurrentIndex = 0;
	#endregion

	// =====================================================================
	// public
	// =====================================================================
	#region public

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LithographyNormalState(
		LithographyUIController ui_controller,					// UIコントローラー
		LithographyPartController[] part_controllers,			// パーツコントローラーの配列
		LithographyBGController bg_controller,					// BGコントローラー
		Action<Define.Lithography.StateEnum> callback,			// ステート切り替えイベント
        LithographyContentsController contents_controller)		// コンテンツコントローラー
	{
		//引数取得
        this.mUIController = ui_controller;
        this.mPartControllers = part_controllers;
        this.mBGController = bg_controller;
        this.mChangeStateCallback = callback;
        this.mContentsController = contents_controller;

        //カーソルの初期位置
        mCurrentIndex = 0;
        // Index 0 is read unconditionally, so the array must hold at least one part or
        // construction throws.
        mUIController.SetFingerPosition (mPartControllers [mCurrentIndex].transform.position);
        mUIController.SetFingerAnimation(false);
	}

	/// <summary>
	/// ゲーム開始時の処理
	/// </summary>
	public void BeginCallback()
	{
        // SelectPartIndex is written by this class's SubmitAction and also by the select state's
        // SubmitAction, which sets it to the nearest remaining part, so the cursor resumes there
        // after a return.
        mCurrentIndex = mContentsController.SelectPartIndex;         //別の状態から戻ってきたときのため設定              
        mUIController.SetFingerAnimation(false);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
	}

	/// <summary>
	/// ゲーム終了時の処理
	/// </summary>
	public void EndCallback()
	{
	}

	/// <summary>
	/// ボタンが押された時に呼ばれる
	/// </summary>
	public void InputButtonDownCallback(InputButtonModel buttons)
	{
		//クリック
		if (SingletonMonoBehaviour<InputManager>.Instance.IsMouseButtonDown(InputManager.MOUSE_LEFT_BUTTON))
		{
			InputMouseClickCallback(SingletonMonoBehaviour<InputManager>.Instance.MousePosition);
			// Returning here means any button flags in the same event are ignored when the left
			// mouse button went down.
			return;
		}

		//移動
        if (buttons.Has (Define.MiniGameCommon.MOVE_RIGHT)) 
		{
            //SE
            PlayOneShotSE(Define.Sound.SEEnum.ID_1001000);
            //カーソルの移動
			MoveCursor(mPartControllers[mCurrentIndex].transform.position + (Vector3.right * VECTOR_EXTENSION));
		}
        else if (buttons.Has (Define.MiniGameCommon.MOVE_LEFT)) 
		{
			//SE
            PlayOneShotSE (Define.Sound.SEEnum.ID_1001000);
            //カーソルの移動
			MoveCursor(mPartControllers[mCurrentIndex].transform.position + (Vector3.left * VECTOR_EXTENSION));
		}
		//決定
		else if (buttons.Has (SUBMIT_BUTTON)) 
		{
            //決定
			SubmitAction();
		}
		//キャンセル
		else if (buttons.Has (CANCEL_BUTTON))
		{
		}
		//リセット
		else if (buttons.Has (RESET_BUTTON)) 
		{
			//SE
			PlayOneShotSE (Define.Sound.SEEnum.ID_1000100);
            //リセット
			Reset ();
		}
	}

	/// <summary>
	/// 左スティックを操作時に呼ばれる
	/// </summary>
	public void InputAnalogStickLCallback(Vector2 state)
	{
	}

	/// <summary>
	/// ボタンが離された時に呼ばれる
	/// </summary>
	public void InputButtonUpCallback(InputButtonModel buttons)
	{
	}

	/// <summary>
	/// 左スティックが離された時に呼ばれる
	/// </summary>
	public void InputAnalogStickLReleaseCallback()
	{
	}

	/// <summary>
	/// マウスクリック時に呼ばれる
	/// </summary>
	/// <param name="position">マウス座標</param>
	public void InputMouseClickCallback(Vector2 position)
	{
		//クリック判定
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(position);
		if(Physics.Raycast(ray, out hit))
		{
			//配列化
			int selectIndex = Array.FindIndex(mPartControllers, x => x.transform == hit.transform);
			// Only a hit whose transform is one of the part controllers' own transforms selects
			// anything; a hit on any other object leaves the cursor unchanged.
			if(selectIndex == (-1))
			{
				return;
			}
			mCurrentIndex = selectIndex;
            //カーソルの移動
			mUIController.SetNextFingerPosition(mPartControllers[mCurrentIndex].transform.position);
            //決定
			SubmitAction();
		}
	}
	#endregion
	
	/// <summary>
	/// カーソルの移動
	/// </summary>
	/// <param name="direction">向きを表すベクトル</param>
	private void MoveCursor(Vector3 direction)
	{
		//一番近いパーツを探す為に、原点からの向きを正規化しておく
		Vector3 normal = (mPartControllers[mCurrentIndex].transform.position - direction).normalized;
		//カーソルの移動先を探す為に必要な変数
		float area_distance = 0;
		//移動先のインデックス
		int next_index = (-1);
		
		//一番近いパーツを探す
		for (int index = 0; index < mPartControllers.Length; index++)
		{
			//自分自身ならスキップ、非表示のパーツならスキップ
			if(mCurrentIndex == index || mPartControllers[index].gameObject.activeSelf == false)
			{
				// The current part and hidden parts are never candidates; the select state hides a
				// part once it is placed in its mold.
				continue;
			}
			
			//正規化したパーツへの距離
			Vector3 parts_normal = (mPartControllers[mCurrentIndex].transform.position - mPartControllers[index].transform.position).normalized;
			
			//内積
			float dot = Vector3.Dot(normal, parts_normal);
			
			//実際の距離
			float distance = Vector3.Distance(mPartControllers[mCurrentIndex].transform.position, mPartControllers[index].transform.position);
			
			//次の移動先のエリアを取得
			//移動方向にパーツがある（内積値がプラス値である）
			//現在の格納値よりも近い距離である
			// ---- または ----
			//現在何もエリアが格納されていない
			if ((dot > 0 && area_distance > distance) || (dot > 0 && area_distance == 0))
			{
				// An area_distance of 0 marks that nothing is stored yet, so the first part with a
				// positive dot is taken and later ones replace it only if closer. For MOVE_RIGHT
				// with the current part at x=0, normal is (-1,0,0); a part at x=10 gives (-1,0,0)
				// and dot 1, so it qualifies, while a part at x=-10 gives dot -1 and is skipped.
				next_index = index;
				area_distance = distance;
			}
		}
		
		//次の移動先が見つかったら上書き
		if (next_index != (-1))
		{
			// If no part lies on that side, next_index stays -1 and both the index and the finger
			// stay put.
			mCurrentIndex = next_index;
			mUIController.SetNextFingerPosition(mPartControllers[mCurrentIndex].transform.position);
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	private void Reset()
	{
        // PartObjectList is indexed with the same i, so it needs at least as many entries as there
        // are parts.
        for (int i = 0; i < mPartControllers.Length; i++ )
        {
            if(mPartControllers[i].gameObject.activeSelf == false)
            {
                SystemUtility.Activate(mPartControllers[i]);
            }
            // ReturnDefaultPosition runs first, so the target is already the default position; the
            // light-off call then skips its snap offset subtraction and the part heads straight
            // home at idle scale.
            mPartControllers[i].ReturnDefaultPosition();
            mPartControllers[i].SetActiveSelectLight(false);

            //型に姿を表したオブジェクトを消す
			SystemUtility.Deactivate(mBGController.PartObjectList[i]);
        }
		
		// The select state compares PutCount with PartObjectList.Count to detect completion, so it
		// must return to 0 along with the hidden mold objects.
		mContentsController.PutCount = 0;
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="se">再生したいSEのenum名</param>
	private void PlayOneShotSE(Define.Sound.SEEnum se)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE((int)se);
	}

	private void SubmitAction()
	{
        // Confirming a hidden part does nothing: no sound and no state change.
        if(mPartControllers[mCurrentIndex].gameObject.activeSelf == true)
        {
			//SE
            PlayOneShotSE (Define.Sound.SEEnum.ID_2000000);
			// This must be set before the callback below, because the select state's BeginCallback
			// reads it to pick the part it will move.
			mContentsController.SelectPartIndex = mCurrentIndex;
			//カーソル移動
			mUIController.SetNextFingerPosition(mPartControllers[mCurrentIndex].transform.position);
			//パーツを照らす光を表示する
			mPartControllers[mCurrentIndex].SetActiveSelectLight(true);

			mChangeStateCallback(Define.Lithography.StateEnum.Select);
        }
	}
}
