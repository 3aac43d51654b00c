/*
 * Presents a touched NPC as this object's command holder. While a trigger contact lasts with an
 * object that has both a command holder and an NpcController, it copies that object's commands,
 * navigation agent and unit controller, and looks up the NPC's user data by id. When the recorded
 * object leaves, every copied field is cleared and the stored CollisionDetector is told to clear
 * as well.
 */
using System;
using UnityEngine;
using Main.Model;

/// <summary>
/// あたり判定.
/// </summary>
public class CollisionBridger : MonoBehaviour, ICommandHolderObject
{
    /// <summary>
    /// プロパティ.
    /// </summary>
    public int Id
    {
        // Returns -1 while no NPC is in contact.
        get { return mNpcModel != null ? mNpcModel.Id : -1; }
    }

    /// <summary>
    /// プロパティ.
    /// </summary>
    public Define.Object.TypeEnum Type
    {
        get { return Define.Object.TypeEnum.Npc; }
    }

    /// <summary>
    /// プロパティ.
    /// </summary>
    public Vector3 LocalPosition
    {
        // The position comes from the NPC's data, not from this transform.
        get { return mNpcModel != null ? mNpcModel.Position : Vector3.zero; }                
    }

    /// <summary>
    /// プロパティ.
    /// </summary>
    public ICommand[] Commands
    {
        get { return mCommands; }
    }

    /// <summary>
    /// プロパティ.
    /// </summary>
    public IUnitController UnitController
    {
        get { return mUnitController; }
    }

    /// <summary>
    /// プロパティ.
    /// </summary>
    public INavMeshAgentController NavMeshAgentController
    {
        get { return mAgentController; }
    }

    /// <summary>
    /// NavMeshController.
    /// </summary>
    private INavMeshAgentController mAgentController = null;

    /// <summary>
    /// UnitController.
    /// </summary>
    private IUnitController mUnitController = null;

    /// <summary>
    /// NPCのデータ.
    /// </summary>
    private NpcModel mNpcModel = null;
    
    /// <summary>
    /// 挙動ボタンの情報.
    /// </summary>
    private ICommand[] mCommands = null;

    /// <summary>
    /// 接触中のオブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject mGameObject = null;

    /// <summary>
    /// 接触相手のあたり判定.
    /// </summary>
    private CollisionDetector mCollisionDetector;

    /// <summary>
    /// アウトラインを非表示.
    /// </summary>
    public void HideOutline()
    {
        // 現状非表示.
    }

    /// <summary>
    /// アウトラインを表示.
    /// </summary>
    public void ShowOutline()
    {
        // 現状非表示.
    }

    /// <summary>
    /// 処理を行う時.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // The detector is captured for every entering collider, before the NPC checks, so a
        // contact that is not an NPC can replace the one stored for an NPC.
        mCollisionDetector = other.GetComponent<CollisionDetector>();

        var command = other.GetComponent<ICommandHolderObject>();
        if(command == null)
        {
            return;
        }

        var controller = other.GetComponent<NpcController>();
        if (controller == null)
        {
            return;
        }

        // All copied fields come from the same contact, so they describe one NPC.
        mGameObject = other.gameObject;
        mCommands   = command.Commands;
        mAgentController = controller.NavMeshAgentController;
        mUnitController   = controller.UnitController;
        mNpcModel         = SingletonMonoBehaviour<UserManager>.Instance.User.GetNpc(controller.Id);
    }

    /// <summary>
    /// 処理中.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        // Stay refreshes the copy on every physics step. With several NPCs overlapping, the last
        // one reported wins, and the commands follow any change on the holder.
        var command = other.GetComponent<ICommandHolderObject>();
        if (command == null) return;

        var controller = other.GetComponent<NpcController>();
        if (controller == null) return;

        mGameObject = other.gameObject;
        mCommands   = command.Commands;
        mAgentController = controller.NavMeshAgentController;
        mUnitController   = controller.UnitController;
        mNpcModel         = SingletonMonoBehaviour<UserManager>.Instance.User.GetNpc(controller.Id);
    }

    /// <summary>
    /// 処理を終了する時.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (mGameObject == null) return;

        // Only the exit of the recorded object, matched by hash code, clears the state; other
        // objects leaving are ignored.
        if (mGameObject.GetHashCode() != other.gameObject.GetHashCode()) return;

        mGameObject = null;
        mCommands   = null;
        mAgentController = null;
        mUnitController   = null;
        mNpcModel         = null;
        if (mCollisionDetector != null)
            mCollisionDetector.Clear();

        mCollisionDetector = null;
    }
}
