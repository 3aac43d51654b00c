/*
 * A ScriptableObject asset holding a list of patrol setups. Each entry ties an animal, a start map
 * and a start position to a list of pattern conditions. Each condition picks a pattern ID for a
 * time window and a set of weather flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Aiパトロール用動物データ設定.
/// </summary>
public class PatrolAnimalData : ScriptableObject
{
	[Serializable]
	public class PatrolAnimalDataElement
	{
		public int						mId;					//!< 設定ID.
		public int						mAnimalId;				//!< アニマルID.
		public int						mInitialMapId;			//!< 初期配置マップID.
		public Vector3					mInitialPosition;		//!< 初期配置座標.
		public List< PatrolPatternConditionDataElement >	mPatrolPatternDataElementList		//!< パトロールパターン条件設定.
													= new List< PatrolPatternConditionDataElement >();
		
		//-----------------------------------------------.

		public					PatrolAnimalDataElement()
		{
		}

		/// <summary>
		/// Copies the animal, map and position fields and gives the copy its own list. The list
		/// constructor copies references, so the condition objects themselves are shared with the
		/// source.
		/// </summary>
		public					PatrolAnimalDataElement( PatrolAnimalDataElement data )
		{
			this.mAnimalId = data.mAnimalId;
			this.mInitialMapId = data.mInitialMapId;
			this.mInitialPosition = data.mInitialPosition;
			this.mPatrolPatternDataElementList = new List< PatrolPatternConditionDataElement >( data.mPatrolPatternDataElementList );
		}
		
		public void				SetPatternConditions( List< PatrolPatternConditionDataElement > list )
		{
			// Copies the list so later changes to the caller's list don't affect this entry. The
			// elements are still the same objects.
			this.mPatrolPatternDataElementList = new List< PatrolPatternConditionDataElement >( list );
		}
	};

	[Serializable]
	public class PatrolPatternConditionDataElement
	{
		public int						mId;					//!< 設定ID.
		/// <summary>
		/// -1 is the default for the pattern and all four time fields, so a condition never edited
		/// keeps -1 in each of them.
		/// </summary>
		public int						mPatternId				= -1;	//!< 使用パターンID.
		public int						mBeginTimeHour			= -1;	//!< パターンを使用するエリアIDが選ばれている役場開始時間:時間(プルダウンで設定・0～23).
		public int						mBeginTimeMinute		= -1;	//!< パターンを使用するエリアIDが選ばれている役場開始時間:分 (5分刻みのプルダウンで設定・0～55).
		public int						mEndTimeHour			= -1;	//!< パターンを使用するエリアIDが選ばれている役場終了時間:時間(プルダウンで設定・0～24).
		public int						mEndTimeMinute			= -1;	//!< パターンを使用するエリアIDが選ばれている役場終了時間:分 (5分刻みのプルダウンで設定・0～55).
		public bool						mIsSunny;				//!< 晴れの時に使うかどうか.
		public bool						mIsCloudy;				//!< 曇りの時に使うかどうか.
		public bool						mIsRainy;				//!< 雨の時に使うかどうか.
		public bool						mIsShower;				//!< 豪雨の時に使うかどうか.
		public bool						mIsLoop;				//!< ループするかどうか.
		
		//-----------------------------------------------.
	}

	[SerializeField]
	public List< PatrolAnimalDataElement >	mAiDataElementList = new List< PatrolAnimalDataElement >();
}
