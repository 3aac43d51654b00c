using UnityEngine;

/// <summary>
/// アニメーターのシグナルを受け取る側.
/// </summary>
public interface IAnimatorSignalReceiver
{
    /// <summary>
    /// シグナルを受け取る.
    /// </summary>
    void ReceiveSignal(AnimatorStateInfo stateInfo, int layerIndex, Define.Signal.AnimatorSignalTypeEnum signalType, int key, Vector3 position);
}
