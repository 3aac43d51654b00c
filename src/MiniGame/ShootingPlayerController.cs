using UnityEngine;

/// <summary>
/// シューティングのプレイヤー
/// </summary>
public class ShootingPlayerController : MonoBehaviour
{
	/// <summary>
	/// ユニットコントローラー
	/// </summary>
	[SerializeField]
	private UnitController mUnitController = null;

	/// <summary>
	/// ユニットコントローラーのプロパティ
	/// </summary>
	public UnitController UnitController
	{
		get { return mUnitController; }
	}

	/// <summary>
	/// first を再生し終わったら next を再生する
	/// </summary>
	public void UpdateAnimation(Define.Action.Id first, Define.Action.Id next)
	{
		mUnitController.PlayAction(first, Define.Action.TRANSITION_DURATION, () => {
			mUnitController.PlayAction(next, Define.Action.TRANSITION_DURATION);
		});
	}
}
