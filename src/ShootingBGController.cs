using UnityEngine;

/// <summary>
/// 背景コントローラー
/// </summary>
public class ShootingBGController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// 背景オブジェクトのパス
	/// </summary>
	private static readonly string PATH = "Prefabs/Mgbg/pre_mgbg_300";
	#endregion

	// =====================================================================
	// unity
	// =====================================================================
	#region unity
	/// <summary>
	/// 実行後、Startの前に呼ばれる関数
	/// </summary>
	void Awake()
	{
		//背景オブジェクトの生成
		SystemUtility.CreateGameObject(PATH, transform);
	}
	#endregion
}
