using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// ナビメッシュエージェントのコントローラー.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class NavMeshAgentController : MonoBehaviour, INavMeshAgentController
{
    /// <summary>
    /// エージェント.
    /// </summary>
    private NavMeshAgent mAgent = null;

    /// <summary>
    /// 有効無効の設定.
    /// </summary>
    public void SetEnabled(bool is_enabled)
    {
        mAgent.enabled = is_enabled;
    }

    /// <summary>
    /// 有効か.
    /// </summary>
    public bool IsEnabled()
    {
        return mAgent.enabled;
    }

    /// <summary>
    /// 停止.
    /// </summary>
    public void Stay()
    {
        mAgent.isStopped = true;
    }

    /// <summary>
    /// 再開.
    /// </summary>
    public void Resume()
    {
        mAgent.isStopped = false;
    }

    /// <summary>
    /// ナビメッシュ上の位置へ移す.
    /// </summary>
    public void Warp(Vector3 position)
    {
        mAgent.Warp(position);
    }

    /// <summary>
    /// ナビメッシュに沿って移動.
    /// </summary>
    public void Move(Vector3 offset)
    {
        mAgent.Move(offset);
    }

    /// <summary>
    /// 起動.
    /// </summary>
    private void Awake()
    {
        mAgent = GetComponent<NavMeshAgent>();
    }
}
