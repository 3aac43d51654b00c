/*
 * Owns the shooting mini game's state machine and scene setup. Start creates the five states,
 * registers them by enum, begins CountDown, and hooks InputManager events whose handlers forward
 * to whichever state is current. ChangeState, handed to the states as their callback, ends the
 * current state before beginning the next. Start also points the camera at the center object and
 * gives the post effect and shadow controllers delegates into SetupRenderingController. OnDestroy
 * removes the input handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using Main.MiniGame;

/// <summary>
/// シューティングの管理クラス
/// </summary>
public class ShootingContentsController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// 的の配列
	/// </summary>
	[SerializeField]
	private ShootingTargetController[] mShootingTargetControllers = null;

	/// <summary>
	/// カメラコントローラー
	/// </summary>
	[SerializeField]
	private TreasureCameraController mCameraController = null;

	/// <summary>
	/// マップコントローラー
	/// </summary>
	[SerializeField]
	private SetupRenderingController mSetupRenderingController = null;

	/// <summary>
	/// アウトラインコントローラー
	/// </summary>
	[SerializeField]
	private OutlinePostEffectController mOutlinePostEffectController = null;

	/// <summary>
	/// スモークコントローラー
	/// </summary>
	[SerializeField]
	private TopPostEffectController mTopPostEffectController = null;
	
	/// <summary>
	/// 色調補正コントローラー
	/// </summary>
	[SerializeField]
	private ColorToneController mColorToneController = null;
	
	/// <summary>
	/// 影設定コントローラー
	/// </summary>
	[SerializeField]
	private ShadowPropertyController mShadowPropertyController = null;

	/// <summary>
	/// マップゲームオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject mMapObject = null;

	/// <summary>
	/// カメラの中心ゲームオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject mCameraCenterObject = null;
	
	/// <summary>
	/// プレイヤーコントローラー
	/// </summary>
	[SerializeField]
	private ShootingPlayerController mPlayerController = null;
	#endregion

	// =====================================================================
	// private
	// =====================================================================
	#region private
	private IMiniGameState mCurrentState = null;												// 各種状態

	/// <summary>
	/// Each enum value maps to one state built in Start; Add throws if a key is added twice.
	/// </summary>
	private Dictionary<Define.Shooting.StateEnum, IMiniGameState> mState = new Dictionary<Define.Shooting.StateEnum, IMiniGameState>();	// 各種状態過程最初期設定

	/// <summary>
	/// Filled in Start with the result of UIManager.Open cast with as, so it is null if that UI is
	/// not a ShootingUIController.
	/// </summary>
	private ShootingUIController mShootingUIController = null;									// 各種UIコントローラー

    /// <summary>
    /// The serialized value is overwritten in Start with the user's practice mode flag before any
    /// state is built.
    /// </summary>
    [SerializeField]
	private bool mIsTutorial = false;															// チュートリアルかどうか

	/// <summary>
	/// 喜びモーションが再生されるスコア
	/// </summary>
	[SerializeField, Tooltip("喜びモーションが再生されるスコア")]
	private int mGoodScore = 100;
	#endregion

	// =====================================================================
	// unity
	// =====================================================================
	#region unity
	/// <summary>
	/// 起動時に呼ばれる
	/// </summary>
	void Start () 
	{
		// UIの生成
		mShootingUIController = SingletonMonoBehaviour<UIManager>.Instance.Open(Define.UI.TypeEnum.ShootingUI) as ShootingUIController;
        // チュートリアルモードか
        mIsTutorial = SingletonMonoBehaviour<Main.Model.UserManager>.Instance.User.IsMiniGamePracticeMode;

		// ステートの生成
		ShootingCountDownState countDownState = new ShootingCountDownState(mShootingTargetControllers,
			mShootingUIController, mPlayerController, ChangeState, mIsTutorial);         
		// All states share the same target, UI and player objects, so changes made to those
		// objects persist across state switches.
		ShootingPlayState playState = new ShootingPlayState (mShootingTargetControllers, 
			mShootingUIController, mPlayerController, ChangeState, mIsTutorial);
		// Unlike the count down, play and result states, the bonus state gets no tutorial flag.
		ShootingBonusState bonusState = new ShootingBonusState (mShootingTargetControllers,
            mShootingUIController, mPlayerController, ChangeState);
		// GoodScore is set just below, before any state has begun.
		ShootingResultState resultState = new ShootingResultState (ChangeState,
            mShootingUIController, mPlayerController, mIsTutorial);
		// The result UI state gets no ChangeState callback, so it cannot request a switch through
		// it.
		ShootingResultUIState resultUiState = new ShootingResultUIState (mShootingUIController);

		//ゲームによってリザルトの喜び基準が異なるので
		//ゲーム特有のスコアを喜ぶ基準のスコアを受け取る
		resultState.GoodScore = mGoodScore;

        // ディクショナリに格納
        mState.Add (Define.Shooting.StateEnum.CountDown, countDownState);
        mState.Add (Define.Shooting.StateEnum.Play, playState);
        mState.Add (Define.Shooting.StateEnum.Bonus, bonusState);
        mState.Add (Define.Shooting.StateEnum.Result, resultState);
		mState.Add (Define.Shooting.StateEnum.ResultUI, resultUiState);
        //　カウントダウン状態にする
        mCurrentState = mState.GetValue (Define.Shooting.StateEnum.CountDown);
        //　状態の始まり
        mCurrentState.BeginCallback ();

		// InputManagerからコールバックを受け取るデリゲートを登録
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonDownCallback += InputButtonDownCallback;
		// Handlers are registered after CountDown has begun, so the first input already finds a
		// current state.
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonUpCallback += InputButtonUpCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLReleaseCallback += InputAnalogStickLReleaseCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLCallback += InputAnalogStickLCallback;

		//カメラ調整
		mCameraController.SetLookAtPos(mCameraCenterObject.transform.localPosition);

		// RenderTextureの取得を専用クラスに任せる
		mOutlinePostEffectController.SetRenderTextureDelegate(mSetupRenderingController.GetRenderTextures);
		// A delegate to GetRenderTextures is passed rather than a value, so the controllers call
		// into SetupRenderingController themselves.
		mTopPostEffectController.SetRenderTextureDelegate(mSetupRenderingController.GetRenderTextures);

        // 影レンダリングのtextureを渡しておく
        mShadowPropertyController.SetRenderTextureDelegate(mSetupRenderingController.GetShadowTexture);
        // The shadow controller gets two delegates: one for the shadow texture and one for the
        // shadow camera's view projection matrix.
        mShadowPropertyController.SetLightVPMatrixDelegate(mSetupRenderingController.GetShadowCameraVPMatrix);
		// 必要なオブジェクト属性の情報取得
		mShadowPropertyController.UpdateTargets();
	}

	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update () 
	{
		//ステートの更新処理
		mCurrentState.Update ();
	}

	/// <summary>
	/// 破棄時に呼ばれる
	/// </summary>
	void OnDestroy ()
	{
		// InputManagerに登録したデリゲートを解除
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonDownCallback -= InputButtonDownCallback;
		// These removals mirror the additions in Start; method group delegates on the same
		// instance compare equal, so each -= removes its handler.
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonUpCallback -= InputButtonUpCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLReleaseCallback -= InputAnalogStickLReleaseCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLCallback -= InputAnalogStickLCallback;
	}
	#endregion

	// =====================================================================
	// private-method
	// =====================================================================
	#region private-method
	/// <summary>
	/// ステートの切り替え処理
	/// </summary>
	/// <param name="next_state">次のステート</param>
	private void ChangeState(Define.Shooting.StateEnum next_state)
	{
		//ステートの終了処理
		mCurrentState.EndCallback ();
		//ステートの切り替え
		mCurrentState = mState.GetValue (next_state);
		//ステートの開始処理
		mCurrentState.BeginCallback ();
	}
	#endregion

	// =====================================================================
	// Input-method
	// =====================================================================
	#region input-method
	/// <summary>
	/// 入力開始
	/// </summary>
	private void InputButtonDownCallback(InputButtonModel buttons)
	{
		// Forwarding through mCurrentState means a state switch made inside a callback sends later
		// input to the new state.
		mCurrentState.InputButtonDownCallback(buttons);
	}

	/// <summary>
	/// 入力終了
	/// </summary>
	/// <param name="buttons">ボタン入力情報</param>
	private void InputButtonUpCallback(InputButtonModel buttons)
	{
		mCurrentState.InputButtonUpCallback(buttons);
	}

	/// <summary>
	/// 左アナログスティック入力時に呼ぶ
	/// </summary>
	/// <param name="state">スティックの方向ベクトル</param>
	private void InputAnalogStickLCallback(Vector2 state)
	{
		// Stick vectors reach the state raw; the bonus state scales them by 32767 itself.
		mCurrentState.InputAnalogStickLCallback(state);
	}

	/// <summary>
	/// 左スティック解放時に呼ぶ
	/// </summary>
	private void InputAnalogStickLReleaseCallback()
	{
		mCurrentState.InputAnalogStickLReleaseCallback();
	}
	#endregion
}
