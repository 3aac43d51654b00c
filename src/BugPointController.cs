/*
 * Spawns at most one bug at this spawn point. PopBug first enforces a cooldown since the last
 * catch recorded in the user's farm data. It then gathers the bug ids tied to this point in master
 * data and keeps those that can be caught and match the season, hour and weather at both point and
 * bug level. One weighted random pick from these goes to the group.
 */
using System.Collections.Generic;
using UnityEngine;
using Main.Model;

/// <summary>
/// 昆虫の出る場所のクラス(昆虫湧き地点).
/// マスタに登録してある昆虫データの以下の条件のものをチェックして湧かせる.
/// </summary>
public class BugPointController : MonoBehaviour
{
    /// <summary>
    /// ID.
    /// ユーザーデータ保存用.
    /// BugPointMasterModel.COLUMN_ID の外部キーであること.
    /// </summary>
    [SerializeField]
    private int mId = 0;

    /// <summary>
    /// ポイントID.
    /// BugMasterModel.COLUMN_POINT_ID の外部キーであること.
    /// </summary>
    [SerializeField]
    private int mPointId = 0;

    /// <summary>
    /// プロパティ：ポイントID.
    /// </summary>
    public int PointId
    {
        get { return mPointId; }
    }

    /// <summary>
    /// 昆虫を湧かせる.
    /// </summary>
    public void PopBug(BugGroupController bug_group, TimeModel now_time, Define.Weather.TypeEnum now_weather)
    {
        // 連続では出さないように.
        var point_data = SingletonMonoBehaviour<UserManager>.Instance.User.Farm.GetBugPoint(mId);
        // A recorded catch blocks spawning until POP_INTERVAL minutes have passed. After that the
        // record is removed, so later calls skip this check.
        if (point_data != null)
        {
            // 一定時間以内は湧かせない.
            if (point_data.CatchTime.GetDiffDateTimeMinutes(SingletonMonoBehaviour<UserManager>.Instance.User.Time) < Define.Bug.POP_INTERVAL) return;

            // ユーザーデータから削除.
            SingletonMonoBehaviour<UserManager>.Instance.User.Farm.RemoveBugPoint(point_data);
        }

        // ポイントに関する昆虫IDを取得.
        var bug_ids = SingletonMonoBehaviour<MasterManager>.Instance.BugMaster.GetBugPointIds(mPointId);
        // With no master entries for this point there is nothing to spawn.
        if (bug_ids == null) return;

        var create_data = new List<BugDataModel>();
        var position    = this.transform.position;

        // すべての昆虫.
        for (var i = 0; i < bug_ids.Length; ++i)
        {
            // マスタ上は条件を満たしているかもしれないが、家具が無いので取れない.
            var data = SingletonMonoBehaviour<UserManager>.Instance.User.Farm.GetBugData(bug_ids[i]);
            // A bug with no user data gets a temporary model at this point's position and
            // rotation, and this method does not store it back.
            if (data == null)
            {
                // データが無いので一時的に格納しておく.
                data = new BugDataModel(mId, bug_ids[i], position, this.transform.rotation);
            }

            if (!data.CanCatch) continue; // 家具がなくて取れなかったり.

            // ポイントの条件に合ったもののみ.
            if (data.BugPointData != null)
            {
                // Each filter is disabled by -1. A bug passes the hour check when StartTime is at
                // or before the hour and EndTime is after it.
                if (data.BugPointData.Season != -1 && data.BugPointData.Season != (int)now_time.Season) continue;
                if (data.BugPointData.StartTime != -1 && data.BugPointData.StartTime > now_time.Hour) continue;
                if (data.BugPointData.EndTime != -1 && data.BugPointData.EndTime <= now_time.Hour) continue;
                if (data.BugPointData.Weather != -1 && data.BugPointData.Weather != (int)now_weather) continue;
            }

            // データの条件に合ったもののみ.
            if (data.BugData != null)
            {
                // The bug-level conditions must also hold; failing either set drops the candidate.
                if (data.BugData.Season != -1 && data.BugData.Season != (int)now_time.Season) continue;
                if (data.BugData.StartTime != -1 && data.BugData.StartTime > now_time.Hour) continue;
                if (data.BugData.EndTime != -1 && data.BugData.EndTime <= now_time.Hour) continue;
                if (data.BugData.Weather != -1 && data.BugData.Weather != (int)now_weather) continue;
            }

            create_data.Add(data);
        }

        // Whatever the pick returns, including null when nothing qualifies, goes to AddBug, which
        // ignores null.
        bug_group.AddBug(GetBugData(create_data.ToArray()));
    }

    /// <summary>
    /// 昆虫のデータを取得(抽選).
    /// </summary>
    private BugDataModel GetBugData(BugDataModel[] bug_datas)
    {
        if (bug_datas == null) return null;

        // 重み.
        var weights = new int[bug_datas.Length];
        for (var i = 0; i < bug_datas.Length; ++i)
        {
            // Only point-specific weights are used; a bug with no row for this point weighs 0.
            weights[i] = (bug_datas[i].BugPointData != null) ? bug_datas[i].BugPointData.Weight : 0;
        }

        // 重さに応じて値を返す.
        var index = SystemUtility.GetLotteryIndex(weights);

        // A lottery index of -1 means no pick.
        return (index == -1) ? null : bug_datas[index];
    }
}
