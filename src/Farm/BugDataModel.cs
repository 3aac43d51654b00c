using System;
using UnityEngine;
using Main.Model;

/// <summary>
/// 昆虫のデータ(湧く地点と昆虫).
/// </summary>
[Serializable]
public class BugDataModel
{
    /// <summary>
    /// 地点ID(BugPointController のID).
    /// </summary>
    [SerializeField] private int mPointId = 0;

    /// <summary>
    /// 昆虫ID.
    /// </summary>
    [SerializeField] private int mBugId = 0;

    /// <summary>
    /// 位置.
    /// </summary>
    [SerializeField] private Vector3 mPosition = Vector3.zero;

    /// <summary>
    /// 回転.
    /// </summary>
    [SerializeField] private Quaternion mRotation = Quaternion.identity;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugDataModel()
    {
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugDataModel(int point_id, int bug_id, Vector3 position, Quaternion rotation)
    {
        mPointId  = point_id;
        mBugId    = bug_id;
        mPosition = position;
        mRotation = rotation;
    }

    /// <summary>
    /// プロパティ：ID(地点ID).
    /// </summary>
    public int Id { get { return mPointId; } }

    /// <summary>
    /// プロパティ：昆虫ID.
    /// </summary>
    public int BugId { get { return mBugId; } }

    /// <summary>
    /// プロパティ：昆虫マスタの行.
    /// </summary>
    public BugMasterModel BugData
    {
        get { return SingletonMonoBehaviour<MasterManager>.Instance.BugMaster.Get(mBugId); }
    }

    /// <summary>
    /// プロパティ：この地点とこの昆虫の出現地点マスタの行.
    /// </summary>
    public BugPointMasterModel BugPointData
    {
        get { return SingletonMonoBehaviour<MasterManager>.Instance.BugPointMaster.Get(mPointId, mBugId); }
    }

    /// <summary>
    /// プロパティ：位置.
    /// </summary>
    public Vector3 Position { get { return mPosition; } }

    /// <summary>
    /// プロパティ：回転.
    /// </summary>
    public Quaternion Rotation { get { return mRotation; } }

    /// <summary>
    /// プロパティ：捕まえられるか(必要な家具が牧場に無ければ捕まえられない).
    /// </summary>
    public bool CanCatch
    {
        get
        {
            var data = this.BugData;
            if (data == null) return false;

            return data.FurnitureId == -1 || SingletonMonoBehaviour<UserManager>.Instance.User.Farm.HasFurniture(data.FurnitureId);
        }
    }
}
