/*
 * Runs the lithography minigame as a small state machine. Start opens the UI, sets up the parts,
 * builds the Normal, Select and CompletionEvent states and begins Normal. It then routes
 * InputManager events and the per-frame Update to whichever state is current. States move the game
 * on by calling ChangeState, and they read and write SelectPartIndex and PutCount through the
 * controller reference they receive.
 */
using System.Collections.Generic;
using UnityEngine;
using Main.MiniGame;

/// <summary>
/// リトグラフィの管理クラス
/// </summary>
public class LithographyContentsController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// パーツの親コントローラ
	/// </summary>
	[SerializeField]
	private LithographyPartGroupController mPartGroupController = null;

	/// <summary>
	/// BGコントローラー
	/// </summary>
	[SerializeField]
	private LithographyBGController mBGController = null;
	#endregion

	// =====================================================================
	// private
	// =====================================================================
	#region private
	/// <summary>
	/// 現在の状態
	/// </summary>
	private IMiniGameState mCurrentState = null;

	/// <summary>
	/// 各種状態
	/// </summary>
	private Dictionary<Define.Lithography.StateEnum, IMiniGameState> mState = new Dictionary<Define.Lithography.StateEnum, IMiniGameState>();
	#endregion

	// =====================================================================
	// public
	// =====================================================================
	#region public
	/// <summary>
	/// 選択しているパーツのインデックス
	/// </summary>
	public int SelectPartIndex { get; set; }

	/// <summary>
	/// 嵌めたパーツの数
	/// </summary>
	public int PutCount { get; set; }
	#endregion

	// =====================================================================
	// unity
	// =====================================================================
	#region unity
	/// <summary>
	/// 起動時に呼ばれる
	/// </summary>
	void Start()
	{
		// UIの生成
		var ui_controller = SingletonMonoBehaviour<UIManager>.Instance.Open(Define.UI.TypeEnum.LithographyUI) as LithographyUIController;
		// The part group needs the UI controller before its PartControllers are handed to the
		// states below.
		mPartGroupController.Initialize(ui_controller);

		// ステートの生成
		var parts = mPartGroupController.PartControllers;
		// Normal and Select get ChangeState and this controller, so they can switch states and
		// share SelectPartIndex and PutCount.
		mState.Add(Define.Lithography.StateEnum.Normal, new LithographyNormalState(ui_controller, parts, mBGController, ChangeState, this));
		mState.Add(Define.Lithography.StateEnum.Select, new LithographySelectState(ui_controller, parts, mBGController, ChangeState, this));
		// The completion state only gets the UI, so it cannot switch to another state.
		mState.Add(Define.Lithography.StateEnum.CompletionEvent, new LithographyCompletionEventState(ui_controller));

		// The first state is chosen before any input delegate is registered, so input never
		// reaches a null state.
		mCurrentState = mState.GetValue(Define.Lithography.StateEnum.Normal);
		// Normal's BeginCallback runs here, as ChangeState would run it for any later state.
		mCurrentState.BeginCallback();

		// InputManagerからコールバックを受け取るデリゲートを登録
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonDownCallback += InputButtonDownCallback;
		// Every input event from InputManager is forwarded to the current state by the private
		// methods below.
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonUpCallback += InputButtonUpCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLCallback += InputAnalogStickLCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLReleaseCallback += InputAnalogStickLReleaseCallback;
	}

	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update()
	{
		// The frame update reaches only the current state; the other states stay idle.
		mCurrentState.Update();
	}

	/// <summary>
	/// 破棄時に呼ばれる
	/// </summary>
	void OnDestroy()
	{
		// InputManagerに登録したデリゲートを解除
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonDownCallback -= InputButtonDownCallback;
		// Removing the delegates stops InputManager from calling into this destroyed controller.
		SingletonMonoBehaviour<InputManager>.Instance.InputButtonUpCallback -= InputButtonUpCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLCallback -= InputAnalogStickLCallback;
		SingletonMonoBehaviour<InputManager>.Instance.InputAnalogStickLReleaseCallback -= InputAnalogStickLReleaseCallback;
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
	private void ChangeState(Define.Lithography.StateEnum next_state)
	{
		// The old state ends before the new one begins, so its cleanup runs before the new state's
		// setup.
		mCurrentState.EndCallback();
		// The new state is taken from the table filled in Start.
		mCurrentState = mState.GetValue(next_state);
		// BeginCallback runs on every switch, including a switch back to a state used before.
		mCurrentState.BeginCallback();
	}

	/// <summary>
	/// ボタン入力開始
	/// </summary>
	private void InputButtonDownCallback(InputButtonModel buttons)
	{
		// Each input callback forwards to the current state, so switching states also switches how
		// input is handled.
		mCurrentState.InputButtonDownCallback(buttons);
	}

	/// <summary>
	/// ボタン入力終了
	/// </summary>
	private void InputButtonUpCallback(InputButtonModel buttons)
	{
		mCurrentState.InputButtonUpCallback(buttons);
	}

	/// <summary>
	/// 左アナログスティック入力時
	/// </summary>
	private void InputAnalogStickLCallback(Vector2 state)
	{
		mCurrentState.InputAnalogStickLCallback(state);
	}

	/// <summary>
	/// 左スティック解放時
	/// </summary>
	private void InputAnalogStickLReleaseCallback()
	{
		mCurrentState.InputAnalogStickLReleaseCallback();
	}
	#endregion
}
