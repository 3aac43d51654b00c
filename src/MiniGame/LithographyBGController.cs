/*
 * Holds the slots of a lithography board, with one object to show and one locator per part, both
 * in part order. The objects start hidden and are handed out through the two properties.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リトグラフィの台(パーツの型)
/// </summary>
public class LithographyBGController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// 嵌めた時に型に姿を表すオブジェクト(パーツと同じ順)
	/// </summary>
	[SerializeField]
	private List<GameObject> mPartObjectList = new List<GameObject>();

	/// <summary>
	/// 型の位置(パーツと同じ順)
	/// </summary>
	[SerializeField]
	private List<Transform> mPartLocatorList = new List<Transform>();
	#endregion

	// =====================================================================
	// public
	// =====================================================================
	#region public
	/// <summary>
	/// 型に姿を表すオブジェクトのプロパティ
	/// </summary>
	public List<GameObject> PartObjectList
	{
		// Hands out the serialized list itself, so callers see and change the same instance.
		get { return mPartObjectList; }
	}

	/// <summary>
	/// 型の位置のプロパティ
	/// </summary>
	public List<Transform> PartLocatorList
	{
		// Index i is the slot position for part i, matching PartObjectList.
		get { return mPartLocatorList; }
	}
	#endregion

	// =====================================================================
	// unity
	// =====================================================================
	#region unity
	/// <summary>
	/// 起動：型に姿を表すオブジェクトは最初は隠しておく
	/// </summary>
	void Awake()
	{
		// Each slot object is hidden at Awake, so nothing appears in a slot until it is turned on.
		for (int i = 0; i < mPartObjectList.Count; i++)
		{
			SystemUtility.Deactivate(mPartObjectList[i]);
		}
	}
	#endregion
}
