/*
 * Owns the list of live bugs under this transform. Each bug is created from data through the farm
 * factory and initialized with a callback that removes and destroys it after its fade-out. Stay
 * and Resume pass on to every bug in the list. CheckAllBugs fades out every bug whose time or
 * weather conditions no longer hold.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 昆虫の複数管理クラス.
/// </summary>
public class BugGroupController : MonoBehaviour
{
    /// <summary>
    /// 昆虫
    /// </summary>
    private List<BugController> mBugs = new List<BugController>();

    /// <summary>
    /// 全員停止.
    /// </summary>
    public void Stay()
    {
        for (var i = 0; i < mBugs.Count; ++i)
        {
            mBugs[i].Stay();
        }
    }

    /// <summary>
    /// 全員停止解除.
    /// </summary>
    public void Resume()
    {
        for (var i = 0; i < mBugs.Count; ++i)
        {
            mBugs[i].Resume();
        }
    }

    /// <summary>
    /// 昆虫を追加(完成済みの昆虫データ).
    /// </summary>
    public void AddBug(BugDataModel data)
    {
        // The created controller is discarded, and a null or incomplete model adds nothing.
        CreateBug(data);
    }

    /// <summary>
    /// 昆虫を削除.
    /// </summary>
    public void RemoveBug(BugController bug)
    {
        // The bug leaves the list before Destroy, which Unity carries out at the end of the frame.
        mBugs.Remove(bug);
        Destroy(bug.gameObject);
    }

    /// <summary>
    /// 昆虫すべて削除.
    /// </summary>
    public void DestroyAllBugs()
    {
        for (var i = 0; i < mBugs.Count; ++i)
        {
            Destroy(mBugs[i].gameObject);
        }

        // The list is cleared after the loop, so indices stay valid while the bugs are destroyed.
        mBugs.Clear();
    }

    /// <summary>
    /// すべての昆虫をチェックして条件を満たしていない昆虫は退場させる.
    /// </summary>
    public void CheckAllBugs(float hour, Define.Weather.TypeEnum weather)
    {
        for (var i = 0; i < mBugs.Count; ++i)
        {
            if (CheckBug(mBugs[i].BugModel, hour, weather) == false)
            {
                var controller = mBugs[i];

                // This end callback replaces the one set at creation, and both remove the same
                // controller. Removal happens only when a fade completes in a later Update, so the
                // list is not changed during this loop.
                controller.FadeOut(() => {
                    // すぐには消さず逃げるアクションをさせてから消す.
                    RemoveBug(controller);
                });
            }
        }
    }

    /// <summary>
    /// 昆虫を作成する.
    /// </summary>
    private BugController CreateBug(BugDataModel data)
    {
        if (data == null || data.BugData == null) return null;

        BugController controller = SingletonMonoBehaviour<FarmFactory>.Instance.CreateBug(this.transform);
        if (controller != null)
        {
            // The lambda captures this controller, so a later removal targets exactly this bug.
            controller.Initialize(data, ()=> {
                // すぐには消さず逃げるアクションをさせてから消す.
                RemoveBug(controller);
            });

            mBugs.Add(controller);
        }

        return controller;
    }

    /// <summary>
    /// 昆虫の条件を満たしているかチェック.
    /// </summary>
    private bool CheckBug(BugDataModel data, float hour, Define.Weather.TypeEnum weather)
    {
        // A missing point record rejects the bug here, whereas spawning skips the point conditions
        // when that record is missing.
        if (data == null || data.BugData == null || data.BugPointData == null) return false;

        // A value of -1 means no restriction. Hours are half-open: with StartTime 6 and EndTime
        // 18, hour 6 passes and hour 18 fails.
        if (data.BugData.StartTime != -1 && data.BugData.StartTime > hour) return false;
        if (data.BugData.EndTime != -1 && data.BugData.EndTime <= hour) return false;
        if (data.BugData.Weather != -1 && data.BugData.Weather != (int)weather) return false;

        if (data.BugPointData.StartTime != -1 && data.BugPointData.StartTime > hour) return false;
        if (data.BugPointData.EndTime != -1 && data.BugPointData.EndTime <= hour) return false;
        if (data.BugPointData.Weather != -1 && data.BugPointData.Weather != (int)weather) return false;

        return true;
    }
}
