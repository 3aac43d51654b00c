using UnityEngine;

/// <summary>
/// パーツの親コントローラ
/// </summary>
public class LithographyPartGroupController : MonoBehaviour
{
	/// <summary>
	/// パーツコントローラーの配列
	/// </summary>
	[SerializeField]
	private LithographyPartController[] mPartControllers = null;
	
	/// <summary>
	/// パーツコントローラー配列のプロパティ
	/// </summary>
	public LithographyPartController[] PartControllers
	{
		get{ return mPartControllers; }
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="ui_controller">UIコントローラー</param>
	public void Initialize(LithographyUIController ui_controller)
	{
		// The array position becomes the part number, and with it the prefab path (index 2 gives
		// suffix "20"), so inspector order must match the prefabs.
		for (int i = 0; i < mPartControllers.Length; i++)
		{
			mPartControllers[i].Initialize(i, ui_controller);
		}
	}
}
