/*
 * Tracks what the player's trigger collider touches. Any object with an ICollisionExecuteObject is
 * told on enter and exit, and is passed this transform and the unit controller cached in Awake.
 * The most recently entered ICommandHolderObject becomes the held object, with its outline shown.
 * Readers poll CommandHolder each frame, and Clear drops the held object after a command ends.
 */
using UnityEngine;

/// <summary>
/// プレイヤーのあたり判定(近くの実行オブジェクトに知らせ、挙動ボタンを持つオブジェクトを保持する).
/// </summary>
[RequireComponent(typeof(Collider))]
public class CollisionDetector : MonoBehaviour
{
    /// <summary>
    /// プレイヤーのユニット.
    /// </summary>
    private IUnitController mUnitController = null;

    /// <summary>
    /// 近くにある挙動ボタンを持つオブジェクト.
    /// </summary>
    private ICommandHolderObject mCommandHolder = null;

    /// <summary>
    /// プロパティ：近くにある挙動ボタンを持つオブジェクト.
    /// </summary>
    public ICommandHolderObject CommandHolder
    {
        get { return mCommandHolder; }
    }

    /// <summary>
    /// 保持しているオブジェクトを解除.
    /// </summary>
    public void Clear()
    {
        if (mCommandHolder != null)
        {
            mCommandHolder.HideOutline();
        }

        mCommandHolder = null;
    }

    /// <summary>
    /// 起動.
    /// </summary>
    private void Awake()
    {
        mUnitController = GetComponent<IUnitController>();
    }

    /// <summary>
    /// 入った時.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        var executor = other.GetComponent<ICollisionExecuteObject>();
        if (executor != null)
        {
            executor.OnEnterExecute(this.transform, mUnitController);
        }

        var holder = other.GetComponent<ICommandHolderObject>();
        if (holder == null) return;

        // Clearing first hides the previous holder's outline, so only one object is outlined when
        // two holders overlap.
        Clear();
        mCommandHolder = holder;
        mCommandHolder.ShowOutline();
    }

    /// <summary>
    /// 出た時.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        var executor = other.GetComponent<ICollisionExecuteObject>();
        if (executor != null)
        {
            executor.OnExitExecute(this.transform, mUnitController);
        }

        // Only the currently held object is released, so leaving an older, overlapping holder does
        // not drop the newer one.
        if (mCommandHolder != null && other.GetComponent<ICommandHolderObject>() == mCommandHolder)
        {
            Clear();
        }
    }
}
