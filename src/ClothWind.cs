using System;

using UnityEngine;

/// <summary>
/// 布類に風をあてが疑似表現.
/// </summary>
public class ClothWind : MonoBehaviour 
{
	/// <summary>
	/// 風ベクトル.
	/// </summary>
	[SerializeField]
	private Vector3	mWindVector;
	/// <summary>
	/// 布のゆれランダム具合.
	/// </summary>
	[Range(0, 1)]
	[SerializeField]
	private float	mRandomizeIntensity;
	/// <summary>
	/// 風を変化させるフレーム.
	/// </summary>
	[Range(1, 100)]
	[SerializeField]
	private int		mRandomizePitch;

	/// <summary>
	/// 対象の布コンポーネント.
	/// </summary>
	private Cloth	mCloth;
	/// <summary>
	/// カウント管理.
	/// </summary>
	private int		mCounter;

	/// <summary>
	/// 起動.
	/// </summary>
	private void Start()
    {
		mCloth = gameObject.GetComponent<Cloth>();

		// Without a Cloth component the script does nothing, and Update returns early.
		if(mCloth)
        {
			mCloth.externalAcceleration = RandomizedWindVector();
		}

		// A random start offset spreads wind changes across cloths so they do not change on the
		// same frame.
		mCounter = UnityEngine.Random.Range(0, mRandomizePitch);
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
    {
		if (mCloth == null) { return; }

		mCounter++;
		// The wind changes every mRandomizePitch frames, so the timing depends on frame rate.
		if(mCounter < mRandomizePitch) { return; }

		mCounter = 0;
		mCloth.externalAcceleration = RandomizedWindVector();
	}

	/// <summary>
	/// 風を決める.
	/// </summary>
	/// <returns>風ベクトル</returns>
	private Vector3 RandomizedWindVector()
    {
        // Adds the same random amount to all three axes, centred on mWindVector: intensity 0.4
        // gives an offset of -0.2 to +0.2 per axis.
        return mWindVector - Vector3.one * mRandomizeIntensity * 0.5f + Vector3.one * mRandomizeIntensity * UnityEngine.Random.Range(0.0f, 1.0f);
	}
}
