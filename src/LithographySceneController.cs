/*
 * Scene controller whose LoadData has nothing to load.
 */
using System;
using UnityEngine;

/// <summary>
/// リトグラフィのシーンコントローラ生成クラス
/// </summary>
public class LithographySceneController : SceneController
{
	// =====================================================================
	// コアシーンクラスのファクトリーメソッドを実装
	// =====================================================================
	#region コアシーンクラスのファクトリーメソッドを実装
	public override IMultipleLoadHelper LoadData(Action end_callback)
	{
		// The end callback runs synchronously, and null is returned in place of a load helper.
		end_callback();
		return null;
	}
	#endregion
}
