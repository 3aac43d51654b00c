using UnityEngine;

namespace Main.MiniGame
{
	/// <summary>
	/// リザルト画面の状態クラス
	/// </summary>
	public class ShootingResultUIState : IMiniGameState
	{
		private ShootingUIController mShootingUIController;				// UI

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ShootingResultUIState(ShootingUIController ui_controller)
		{
			this.mShootingUIController = ui_controller;
		}

		/// <summary>
		/// 開始：最終スコアでリザルト画面を表示
		/// </summary>
		public void BeginCallback()
		{
			mShootingUIController.ShowResult();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update()
		{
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
