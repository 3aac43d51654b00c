using UnityEngine;

/// <summary>
/// NPCのコントローラー.
/// </summary>
public class NpcController : MonoBehaviour, ICommandHolderObject
{
    /// <summary>
    /// NPCのID.
    /// </summary>
    [SerializeField]
    private int mId = 0;

    /// <summary>
    /// NavMeshController.
    /// </summary>
    private NavMeshAgentController mAgentController = null;

    /// <summary>
    /// UnitController.
    /// </summary>
    private UnitController mUnitController = null;

    /// <summary>
    /// プロパティ.
    /// </summary>
    public int Id
    {
        get { return mId; }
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
        get { return this.transform.localPosition; }
    }

    /// <summary>
    /// プロパティ：挙動ボタンの情報(NPCの挙動はまだ無い).
    /// </summary>
    public ICommand[] Commands
    {
        get { return null; }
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
    /// アウトライン表示.
    /// </summary>
    public void ShowOutline()
    {
        // 現状は表示しない
    }

    /// <summary>
    /// アウトライン解除.
    /// </summary>
    public void HideOutline()
    {
        // 現状は表示しない
    }

    /// <summary>
    /// 起動.
    /// </summary>
    private void Awake()
    {
        mAgentController = GetComponent<NavMeshAgentController>();
        mUnitController  = GetComponent<UnitController>();
    }
}
