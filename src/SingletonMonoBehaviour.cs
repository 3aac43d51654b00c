/*
 * Gives each subclass T one shared static instance. The first read of Instance searches the loaded
 * scene for a T, and if none is found it creates a new GameObject named after T with the component
 * added.
 */
using UnityEngine;

/// <summary>
/// シングルトンのMonoBehaviour.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// インスタンス.
    /// </summary>
    private static T mInstance = null;

    /// <summary>
    /// プロパティ：インスタンス(シーンに無ければ生成する).
    /// </summary>
    public static T Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null, so a
            // destroyed instance is looked up or created again.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
            }

            if (mInstance == null)
            {
                mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return mInstance;
        }
    }
}
