using UnityEngine;

/// <summary>
/// One stone piece: owns its model, its selection light and a smooth move and rotation toward the
/// target set last.
/// </summary>
public class LithographyPartController : MonoBehaviour
{
	// =====================================================================
	// internal-serialize
	// =====================================================================
	#region internal-serialize
	/// <summary>
	/// Resource/Prefabs内のリソースへのパス
	/// </summary>
	private static readonly string PART_PATH_PREFIX = "Prefabs/Mgitem/pre_mgitem_30";
	/// <summary>
	/// パーツの子オブジェクトになる円形を表示するGameObject名の一部
	/// </summary>
	private static readonly string CHOICE_OBJECT_NAME = "icon_light_";
	/// <summary>
	/// 移動速度
	/// </summary>
	private static readonly float MOVE_SPEED = 80.0f;
	/// <summary>
	/// 回転速度
	/// </summary>
	private static readonly float ROTATE_SPEED = 720;

	/// <summary>
	/// 初期値で入力される角度
	/// </summary>
	[SerializeField]
	float mDefaultRotationY = 0.0f;
	#endregion

	/// <summary>
	/// Captured from the world position in Initialize but compared with localPosition and fed to
	/// localPosition, so it assumes the parent sits at the origin.
	/// </summary>
	private Vector3 mDefaultPosition;					// パーツの初期位置
	private GameObject mSelectObject = null;			// アクティブ状態になるオブジェクト

	/// <summary>
	/// Kept as an unwrapped angle, so it can grow past 360 or go negative; the select state checks
	/// it modulo 360.
	/// </summary>
	private float mRotationY;							// 現在の回転角度
	private Vector3 mNextPosition;						// 次の位置
	private Quaternion mNextRotation;					// 次の角度
	private bool mIsMoving = false;						// 移動中かのフラグ
	private bool mIsRotating = false;					// 回転中かのフラグ

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="index">パーツの番号</param>
	/// <param name="ui_controller">UIコントローラー</param>
	public void Initialize(int index, LithographyUIController ui_controller)
	{
		//パーツの生成
		GameObject part = SystemUtility.CreateGameObject(PART_PATH_PREFIX + (index *= 10).ToString("00"), transform);

		// If several children match the prefix, the last one wins.
		for(int i = 0; i < part.transform.childCount; i++)
		{
			Transform child = part.transform.GetChild(i);		// 自身の子オブジェクトを取得
			if(child.name.StartsWith(CHOICE_OBJECT_NAME))		// 文字列前方一致判定
			{
				mSelectObject = child.gameObject;    
			}
		}
		// A model without a light child leaves mSelectObject null.
		if(mSelectObject != null)
		{
			SystemUtility.Deactivate(mSelectObject);
		}
    
		mDefaultPosition = transform.position;									// パーツの初期位置を設定
		mNextPosition = transform.position;										// 最初の移動先を現在の場所にしておく
        mRotationY = mDefaultRotationY;
		// Snaps both the actual and the target rotation to the default so Update starts with no
		// pending turn.
		transform.localRotation = mNextRotation = Quaternion.Euler(0, mDefaultRotationY, 0);
        mIsMoving = mIsRotating = false;
	}

	/// <summary>
	/// 選択中のライト
	/// </summary>
	/// <param name="is_select">selectStateの際の決定時ならtrue</param>
	public void SetActiveSelectLight(bool is_select)
	{
		//決定の場合、トーラス状のライトをオンにする
		if(is_select == true)
		{
			//照らしているエフェクトをオンにする
			SystemUtility.Activate(mSelectObject);
			//パーツのscaleを拡大する
			transform.localScale = Define.Lithography.SNAP_SCALE;
			//決定時のpositionの補正           
			mNextPosition += Define.Lithography.SNAP_OFFSET;
		}
		//キャンセルの場合、トーラス状のライトをオフにする
		else if(is_select == false)
		{
			//照らしているエフェクトをオフにする
			SystemUtility.Deactivate(mSelectObject);
			//パーツのscaleを通常の大きさにする
			transform.localScale = Define.Lithography.IDLE_SCALE;
	        // The offset comes off only when the piece is away from home and not already heading
	        // home, so a return trip is not pushed below its slot.
	        if (transform.localPosition != mDefaultPosition)
			{
	            if (mNextPosition != mDefaultPosition)
	            {
	                mNextPosition -= Define.Lithography.SNAP_OFFSET;
	            }
			}
		}
		//移動フラグを立てる
		mIsMoving = true;
	}

	/// <summary>
	/// 元の位置に戻す
	/// </summary>
	public void ReturnDefaultPosition()
	{
		//初期位置に戻す
		SetNextPosition (mDefaultPosition);
		// For example, RotationY 270 resets to mDefaultRotationY and turns back along the shortest
		// arc.
		SetNextRotation (mDefaultRotationY);
	}

	/// <summary>
	/// パーツの次の場所を設定
	/// </summary>
	/// <param name="next_pos">次に移動したいポジション</param>
	public void SetNextPosition(Vector3 next_pos)
	{
		mNextPosition = next_pos;
		mIsMoving = true;
	}

	/// <summary>
	/// パーツの次の角度を設定
	/// </summary>
	/// <param name="next_rotate">次に回転したい角度</param>
	public void SetNextRotation(float next_rotate)
	{
		mRotationY = next_rotate;
		mNextRotation = Quaternion.Euler (0, mRotationY, 0);
		mIsRotating = true;
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		//移動も回転もしないなら、処理なし
		if (!mIsMoving && !mIsRotating)
		{
			return;
		}
		
		//次の場所で停止するまで移動
		if (transform.localPosition != mNextPosition)
		{
			// At 80 units per second, one frame at 60 fps moves about 1.33 units; MoveTowards
			// never overshoots, so the equality check ends the move.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, mNextPosition, Time.deltaTime * MOVE_SPEED);
		}
		else
		{
			//移動フラグをおろしておく
			mIsMoving = false;
		}
		
		//回転対応
		if ( transform.localRotation != mNextRotation )
		{
			// At 720 degrees per second, a 90 degree turn takes 0.125 seconds.
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, mNextRotation, Time.deltaTime * ROTATE_SPEED);
		}
		else
		{
			// IsRotating stays true until the turn ends, and the select state uses it to block
			// stacked rotations.
			mIsRotating = false;
		}
	}

	#region properties

	/// <summary>
	/// 初期のパーツの位置プロパティ
	/// </summary>
	public Vector3 DefaultPosition
	{
		get{ return mDefaultPosition; }
	}

	/// <summary>
	/// 現在のパーツの回転値プロパティ
	/// </summary>
	public float RotationY 
	{
		get { return mRotationY; }
	}

	/// <summary>
	/// 移動フラグ
	/// </summary>
	public bool IsMoving
	{
		get { return mIsMoving; }
	}

	/// <summary>
	/// 回転フラグ
	/// </summary>
	public bool IsRotating
	{
		get { return mIsRotating; }
	}
	#endregion
}
