/*
 * Drives the placing phase: the part chosen in the normal state is moved between mold locators
 * from the BG controller, turned in 90 degree steps, and then either placed or sent back. Arrow
 * input steps to the nearest free locator in that direction, and a click jumps to the locator
 * under the pointer. Each move targets the locator position plus OFFSET. The part array and the BG
 * controller's PartLocatorList and PartObjectList are indexed in parallel, so locator i is the
 * mold for part i. Submit or cancel always hands control back through the state callback: to
 * Normal, or to CompletionEvent once every mold is filled.
 */
using System;
using UnityEngine;
using Main.Sound;

/// <summary>
/// 決定後（パーツを動かす）する時の状態クラス
/// </summary>
public class LithographySelectState : IMiniGameState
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
	/// 回転ボタン
	/// </summary>
	private static readonly int ROTATION_RIGHT = 4;
	/// <summary>
	/// 逆回転ボタン
	/// </summary>
	private static readonly int ROTATION_LEFT = 3;
	/// <summary>
	/// 決定ボタン
	/// </summary>
	private static readonly int SUBMIT_BUTTON = 7;
	/// <summary>
	/// キャンセルボタン
	/// </summary>
	private static readonly int CANCEL_BUTTON = 8;
	/// <summary>
	/// ステート変更時に呼ぶイベント
	/// </summary>
	private Action<Define.Lithography.StateEnum> mChangeStateCallback;
	/// <summary>
	/// 座標に加算する量
	/// </summary>
	private static readonly int VECTOR_EXTENSION = 20;
	/// <summary>
	/// パーツの型に対してのオフセットのベクトル値
	/// </summary>
	private static readonly Vector3 OFFSET = new Vector3(0, 2.0f, 0);
	/// <summary>
	/// 90度回転する数字
	/// </summary>
	private static readonly float ROTATION = 90.0f;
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
	/// 現在選択しているブロックのインデックス
	/// </summary>
	private int mCurrentIndex = 0;
	/// <summary>
	/// 現在選択しているブロックのコントローラー
	/// </summary>
	private LithographyPartController mCurrentPartController = null;
	#endregion

	// =====================================================================
	// public
	// =====================================================================
	#region public

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LithographySelectState(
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
	}

	/// <summary>
	/// ゲーム開始時の処理
	/// </summary>
	public void BeginCallback()
    {
        //貼り付けカーソル初期値
        mCurrentIndex = -1;

        // SelectPartIndex was set by the normal state's SubmitAction just before switching here.
        mCurrentPartController = mPartControllers[mContentsController.SelectPartIndex];
        
        //点滅するエフェクトをオン
        mUIController.SetFingerAnimation(true);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
        mUIController.SetFingerPosition(mCurrentPartController.transform.position);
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
			return;
		}
		
		//貼り付けカーソル位置の目標位置取得
		Vector3 currentPos = Vector3.zero;
		// A value of -1 means no locator has been chosen since BeginCallback, so the part's own
		// position is the start point; otherwise the chosen locator is.
		if(mCurrentIndex == (-1))
		{
			currentPos = mCurrentPartController.transform.position;
		}
		else
		{
			currentPos = mBGController.PartLocatorList[mCurrentIndex].transform.position;
		}
		
		// Up and down step along the world z axis, and right and left along x; VECTOR_EXTENSION
		// only sets how far ahead the aim point lies.
		if (buttons.Has (Define.MiniGameCommon.MOVE_UP))
		{
			//SE
			PlayOneShotSE (Define.Sound.SEEnum.ID_1001000);
			//カーソルの移動
			MoveCursor(currentPos + (Vector3.forward * VECTOR_EXTENSION));
		}
		else if (buttons.Has (Define.MiniGameCommon.MOVE_DOWN))
		{
			//SE
			PlayOneShotSE (Define.Sound.SEEnum.ID_1001000);
			//カーソルの移動
			MoveCursor(currentPos + (Vector3.back * VECTOR_EXTENSION));
		}
		else if (buttons.Has (Define.MiniGameCommon.MOVE_RIGHT))
		{
			//SE
			PlayOneShotSE (Define.Sound.SEEnum.ID_1001000);
            //カーソルの移動
			MoveCursor(currentPos + (Vector3.right * VECTOR_EXTENSION));
		}
		else if (buttons.Has (Define.MiniGameCommon.MOVE_LEFT))
		{
			//SE
			PlayOneShotSE (Define.Sound.SEEnum.ID_1001000);
            //カーソルの移動
			MoveCursor(currentPos + (Vector3.left * VECTOR_EXTENSION));
		}
		//回転処理
		else if (buttons.Has (ROTATION_RIGHT))
		{
			PlayOneShotSE (Define.Sound.SEEnum.ID_1001600);
			RotatePieces (ROTATION);
		}
		else if (buttons.Has (ROTATION_LEFT))
		{
			PlayOneShotSE (Define.Sound.SEEnum.ID_1001600);
			RotatePieces (-ROTATION);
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
			PlayOneShotSE (Define.Sound.SEEnum.ID_1000100);
            CancelAction();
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
			int selectIndex = mBGController.PartLocatorList.FindIndex(x => x.transform == hit.transform);
			// A locator is chosen only when the hit transform is a locator's own transform; other
			// hits return without change.
			if(selectIndex == (-1))
			{
				return;
			}
			mCurrentIndex = selectIndex;
			mCurrentPartController.SetNextPosition(mBGController.PartLocatorList[mCurrentIndex].transform.position + (OFFSET));
		}
	}
	#endregion
	
	/// <summary>
	/// カーソルの移動
	/// </summary>
	/// <param name="direction">向きを表すベクトル</param>
	private void MoveCursor(Vector3 direction)
	{
		//移動中なら、ロックを続ける為に
		if (mCurrentPartController.IsMoving == true)
		{
			// While IsMoving is true, arrow steps are ignored. The part controller clears the flag
			// in its Update once localPosition reaches the target, so one step must finish before
			// the next begins.
			return;
		}
		
		//一番近いパーツを探す為に、原点からの向きを正規化しておく
		Vector3 normal = (mCurrentPartController.transform.position - direction).normalized;
		//カーソルの移動先を探す為に必要な変数
		float area_distance = 0;
		//移動先のインデックス
		int next_index = (-1);
		
		//一番近いパーツを探す
		for (int index = 0; index < mPartControllers.Length; index++)
		{
			// A locator whose PartObjectList entry is active already holds its part and is
			// skipped, as is the current one. The loop is bounded by the part count, so both BG
			// lists need that many entries.
			if(mCurrentIndex == index || mBGController.PartObjectList[index].activeSelf == true)
			{
				continue;
			}
			
			//パーツの型への向き
			Vector3 parts_normal = (mCurrentPartController.transform.position - mBGController.PartLocatorList[index].transform.position);
			
			//内積
			float dot = Vector3.Dot(normal, parts_normal);
			
			//実際の距離
			float distance = Vector3.Distance(mCurrentPartController.transform.position, mBGController.PartLocatorList[index].transform.position);
			
			//次の移動先のエリアを取得
			//移動方向に型がある（内積値がプラス値である）
			//現在の格納値よりも近い距離である
			// ---- または ----
			//現在何もエリアが格納されていない
			if ((dot > 0 && area_distance > distance) || (dot > 0 && area_distance == 0))
			{
				// parts_normal is not normalized, but only the sign of the dot is tested, so its
				// length does not matter. An area_distance of 0 means nothing is stored yet, and a
				// closer qualifying locator replaces the stored one.
				next_index = index;
				area_distance = distance;
			}
		}
		
		//次の移動先が見つかったら上書き
		if (next_index != (-1))
		{
			mCurrentIndex = next_index;
			mCurrentPartController.SetNextPosition(mBGController.PartLocatorList[mCurrentIndex].transform.position + (OFFSET));
		}
	}

	/// <summary>
	/// 次にカーソルが移動すべき場所を探索し、位置とインデックスを設定
	/// </summary>
	/// <param name="index">mPartControllersの中で次に移動すべきところの配列数</param>
	/// <returns>次にカーソルが移動すべき場所を返す</returns>
	private Vector3 NextCursorPosition(out int index)
	{
		//探索に探す必要な変数
		float area_distance = 0;
		// If no active part other than mCurrentIndex exists, index stays 0 and the returned
		// position stays (0,0,0).
		index = 0;
		Vector3 stock_position = Vector3.zero;
		
		//一番近いパーツを探す
		for (int i = 0; i < mPartControllers.Length; i++)
		{
			//自分自身ならスキップ、非表示のパーツならスキップ
			if(mCurrentIndex == i || mPartControllers[i].gameObject.activeSelf == false)
			{
				continue;
			}
			
			//実際の距離
			float distance = Vector3.Distance(mCurrentPartController.transform.position, mPartControllers[i].transform.position);
			
			//次の移動先のエリアを取得
			//現在の格納値よりも近い距離である
			// ---- または ----
			//現在何もエリアが格納されていない
			if (area_distance > distance || area_distance == 0)
			{
				area_distance = distance;
				// The part's current position is returned, and unlike MoveCursor there is no
				// direction test: the nearest part by straight distance wins.
				stock_position = mPartControllers[i].transform.position;
				index = i;
			}
		}
		
		//次のポジションを返す
		return stock_position;
	}

	/// <summary>
	/// ピースの回転
	/// </summary>
	/// <param name="euler">回転値</param>
	private void RotatePieces(float euler)
	{
		//回転フラグがたっているなら、処理をしない
		if (mCurrentPartController.IsRotating == true)
		{
			// A new turn is refused until the part controller's Update sees localRotation reach
			// the target and clears IsRotating, so presses do not stack.
			return;
		}

		// RotationY accumulates without wrapping: from 0, four right presses give 360 and two left
		// presses give -180.
		float next_euler = mCurrentPartController.RotationY + euler;
		mCurrentPartController.SetNextRotation(next_euler);
	}

	/// <summary>
	/// Succeeds only when the part sits on its own mold (the locator index equals the part's index)
	/// and its rotation is a whole turn. For example, RotationY 270 gives 270 % 360 = 270 and
	/// fails, while -360 gives 0 after Mathf.Abs and the modulo, and passes.
	/// </summary>
	private void SubmitAction()
	{
		//決定でき、正しい場合
        if (mCurrentIndex == mContentsController.SelectPartIndex
            && Mathf.Abs(mCurrentPartController.RotationY) % 360 == 0)
        {
			int index = 0;
            PlayOneShotSE(Define.Sound.SEEnum.ID_2000400);
			// Hiding the part removes it from the normal state's cursor search and submit; that
			// state's Reset reactivates it.
			SystemUtility.Deactivate(mCurrentPartController);			                           
            // The mold's object is shown in the part's place, and this marks that locator as
            // filled for MoveCursor.
            SystemUtility.Activate(mBGController.PartObjectList[mCurrentIndex]);
			//枚数数え
            mContentsController.PutCount++;

            //次のカーソルが移動する場所を設定
            if (mContentsController.PutCount != mBGController.PartObjectList.Count)
            {
                // This is skipped on the last placement, leaving index at 0. PutCount has already
                // been incremented at this point, so PutCount equal to Count means every mold is
                // filled.
                mUIController.SetNextFingerPosition(NextCursorPosition(out index));                
            }
            // The normal state's BeginCallback reads this to place its cursor on the suggested
            // next part.
            mContentsController.SelectPartIndex = index;
		}
		//決定できなかった場合
		else
		{
			//SE
			PlayOneShotSE(Define.Sound.SEEnum.ID_1000100);
			//キャンセルの処理
			mCurrentPartController.ReturnDefaultPosition();
			// After ReturnDefaultPosition the target already equals the default position, so
			// turning the light off skips its offset subtraction; rotation is also reset to the
			// default.
			mCurrentPartController.SetActiveSelectLight(false);
			//カーソル移動
			mUIController.SetNextFingerPosition(mCurrentPartController.DefaultPosition);
		}
        //全てのパーツが嵌められたら
        if (mContentsController.PutCount == mBGController.PartObjectList.Count)
        {
            //メダルでアニメを行う為にステート切り替え
            mChangeStateCallback(Define.Lithography.StateEnum.CompletionEvent);
        }
        //ゲームクリアとならない場合
        else
        {
            //パーツを選ぶステートに切り替え
            mChangeStateCallback(Define.Lithography.StateEnum.Normal);
        }
	}

	private void CancelAction()
	{
        //キャンセルの処理
        mCurrentPartController.ReturnDefaultPosition();
        mCurrentPartController.SetActiveSelectLight(false);
        //カーソル移動
        mUIController.SetNextFingerPosition(mCurrentPartController.DefaultPosition);
        //パーツを選ぶステートに切り替え
        mChangeStateCallback(Define.Lithography.StateEnum.Normal);
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="se">再生したいSEのenum名</param>
	private void PlayOneShotSE(Define.Sound.SEEnum se)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE((int)se);
	}
}
