using UnityEngine;
using Main.Sound;

namespace Main.MiniGame
{
	/// <summary>
	/// 全てのパーツを嵌めた後、メダルでアニメを行う状態クラス
	/// </summary>
	public class LithographyCompletionEventState : IMiniGameState
	{
		/// <summary>
		/// UIコントローラー
		/// </summary>
		private LithographyUIController mUIController = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LithographyCompletionEventState(LithographyUIController ui_controller)
		{
			this.mUIController = ui_controller;
		}

		/// <summary>
		/// 開始：指の点滅を止め、メダルを表示してクリアのSE
		/// </summary>
		public void BeginCallback()
		{
			mUIController.SetFingerAnimation(false);
			mUIController.ShowMedal();
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE((int)Define.Sound.SEEnum.ID_2000500);
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Update()
		{
		}

		/// <summary>
		/// 終了時の処理
		/// </summary>
		public void EndCallback()
		{
		}

		/// <summary>
		/// ボタンが押された時(何もしない)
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
		/// 左スティックを操作時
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
