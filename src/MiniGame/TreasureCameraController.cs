using UnityEngine;

/// <summary>
/// ミニゲームのカメラ
/// </summary>
public class TreasureCameraController : MonoBehaviour
{
	/// <summary>
	/// 注視点からの位置
	/// </summary>
	[SerializeField]
	private Vector3 mOffset = new Vector3(0.0f, 10.0f, -10.0f);

	/// <summary>
	/// 注視点を設定
	/// </summary>
	public void SetLookAtPos(Vector3 position)
	{
		transform.position = position + mOffset;
		transform.LookAt(position);
	}
}
