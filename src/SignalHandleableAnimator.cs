/*
 * Routes animation signals of five kinds (effect, sound, command, footstep and voice) to the
 * matching handler. Awake splits the inspector override list into one dictionary per kind, keyed
 * by the incoming key. ReceiveSignal drops kinds that are suspended and lets OverrideSetting swap
 * the key and position when a setting's state and layer match. It then calls the virtual Proc
 * method, which subclasses may replace. Footstep handling takes IDs and volume from registered
 * delegates instead of using the raw key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Main.Sound;

/// <summary>
/// シグナルを効率的に処理できるアニメーター.
/// </summary>
[RequireComponent( typeof( Animator ) )]
public class SignalHandleableAnimator : MonoBehaviour, IAnimatorSignalReceiver
{
	//=============================================================================.
	//!	@brief		シグナルを上書きするときの設定データ.
	//=============================================================================.
	[Serializable]
	private class OverrideSignalSetting
	{
		/// <summary>
		/// Picks which of the four per-kind dictionaries this setting goes into. Footstep settings
		/// match no case in Awake, and footsteps never look up overrides, so such settings have no
		/// effect.
		/// </summary>
		public Define.Signal.AnimatorSignalTypeEnum	SignalType;						//!< シグナルの種類.
		/// <summary>
		/// Must be unique among settings of the same kind, because Awake uses Dictionary.Add, which
		/// throws on a duplicate key.
		/// </summary>
		public int									Key;							//!< 検索するキー.
		public string								StateName;						//!< 指定したステートのときだけ上書きする.選択肢:"Normal.Walk" などになります. StateName = 空文字 で一致判定しない.
		public int									NewKey;							//!< 上書き後のキー.
		/// <summary>
		/// Checked as LayerIndex &gt; -1, so any negative value also turns the layer check off.
		/// </summary>
		public int									LayerIndex = -1;				//!< 指定したレイヤーのときだけ上書きする. -1 で一致判定しない.
		/// <summary>
		/// Replaces the position whenever the setting matches, so leaving it at zero sends zero to
		/// the handler.
		/// </summary>
		public Vector3								NewPosition = Vector3.zero;		//!< 上書き後の座標.
	}

	[SerializeField]
	private OverrideSignalSetting[]					mOverrideSignalSettings;		//!< シグナルを上書きする設定のリスト.

	//-------------------------------
	// 上書きするときの処理用.
	// エフェクト.
	private Dictionary< int, OverrideSignalSetting >mOverrideEffectSettingDic;		//!< シグナルを上書きする設定のリスト.
	// サウンド.
	private Dictionary< int, OverrideSignalSetting >mOverrideSoundSettingDic;		//!< シグナルを上書きする設定のリスト.
	// コマンド.
	private Dictionary< int, OverrideSignalSetting >mOverrideCommandSettingDic;		//!< シグナルを上書きする設定のリスト.
	// ボイス.
	private Dictionary< int, OverrideSignalSetting >mOverrideVoiceSettingDic;		//!< シグナルを上書きする設定のリスト.

	/// <summary>
	/// Receives the signal key and returns a sound ID; -1 means no sound.
	/// </summary>
	private Func< int, int >						mGetFootStepSoundId;			//!< 足音のサウンドIDを取得する関数.
	/// <summary>
	/// Optional; without it footsteps play at volume 1.
	/// </summary>
	private Func< float >							mGetFootStepSoundVolume;		//!< 足音のサウンドの音量を取得する関数.
	/// <summary>
	/// Receives the signal key and returns an effect ID; -1 means no effect.
	/// </summary>
	protected Func< int, int >						mGetFootStepEffectId;			//!< 足音のエフェクトIDを取得する関数.

	// 以下はシグナルの停止用のフラグ.
	private bool									mIsSuspendEffectSignal;
	/// <summary>
	/// Set by SuspendSignal and cleared by ResumeSignal. Footsteps have no flag and can't be
	/// suspended.
	/// </summary>
	private bool									mIsSuspendSoundSignal;
	private bool									mIsSuspendCommandSignal;
	private bool									mIsSuspendVoiceSignal;

	/// <summary>
	/// Invoked with no arguments for each command signal, whatever its key.
	/// </summary>
	public event Action								CommandCallback;				//!< コマンドのシグナルを受けたときの処理.


	//=============================================================================.
	//!	@brief		起動時.
	//=============================================================================.
	private void Awake()
	{
		// インスペクタでステートの上書き情報を設定していれば、上書きした時の解析を高速化する処理を行う.
		if( mOverrideSignalSettings != null )
		{
			// A dictionary is created only for a kind that has at least one setting. A kind
			// without settings keeps a null dictionary, which OverrideSetting treats as no
			// override.
			for( int i = 0, len = mOverrideSignalSettings.Length; i < len; ++i )
			{
				switch( mOverrideSignalSettings[ i ].SignalType )
				{
					// エフェクトの種類の場合.
				case Define.Signal.AnimatorSignalTypeEnum.Effect:
					if( this.mOverrideEffectSettingDic == null )
					{
						this.mOverrideEffectSettingDic = new Dictionary<int, OverrideSignalSetting>();
					}
					this.mOverrideEffectSettingDic.Add( this.mOverrideSignalSettings[ i ].Key, mOverrideSignalSettings[ i ] );
					break;

					// サウンドの種類の場合.
				case Define.Signal.AnimatorSignalTypeEnum.Sound:
					if( this.mOverrideSoundSettingDic == null )
					{
						this.mOverrideSoundSettingDic = new Dictionary<int, OverrideSignalSetting>();
					}
					this.mOverrideSoundSettingDic.Add( this.mOverrideSignalSettings[ i ].Key, mOverrideSignalSettings[ i ] );
					break;

					// コマンドの種類の場合.
				case Define.Signal.AnimatorSignalTypeEnum.Command:
					if( this.mOverrideCommandSettingDic == null )
					{
						this.mOverrideCommandSettingDic = new Dictionary<int, OverrideSignalSetting>();
					}
					this.mOverrideCommandSettingDic.Add( this.mOverrideSignalSettings[ i ].Key, mOverrideSignalSettings[ i ] );
					break;

					// ボイスの種類の場合.
				case Define.Signal.AnimatorSignalTypeEnum.Voice:
					if( this.mOverrideVoiceSettingDic == null )
					{
						this.mOverrideVoiceSettingDic = new Dictionary<int, OverrideSignalSetting>();
					}
					this.mOverrideVoiceSettingDic.Add( this.mOverrideSignalSettings[ i ].Key, mOverrideSignalSettings[ i ] );
					break;
				}
			}
		}
	}

	//=============================================================================.
	//!	@brief		シグナル情報.
	//=============================================================================.
	public void								ReceiveSignal( AnimatorStateInfo stateInfo, int layerIndex, Define.Signal.AnimatorSignalTypeEnum signalType, int key, Vector3 position )
	{
		// Each suspendable kind checks its flag before the override, so a suspended signal is
		// dropped, not queued. Key and position are passed by ref so the Proc call gets the
		// overridden values.
		switch( signalType )
		{
		// エフェクトの場合.
		case Define.Signal.AnimatorSignalTypeEnum.Effect:
			// このシグナルタイプが処理停止状態ならば何もせずに返す.
			if( this.mIsSuspendEffectSignal )
			{
				return;
			}

			OverrideSetting( this.mOverrideEffectSettingDic, stateInfo, layerIndex, ref key, ref position );

			ProcEffectSignal( stateInfo, layerIndex, key, position );

			break;

		// サウンドの場合.
		case Define.Signal.AnimatorSignalTypeEnum.Sound:
			// このシグナルタイプが処理停止状態ならば何もせずに返す.
			if( this.mIsSuspendSoundSignal )
			{
				return;
			}
			
			OverrideSetting( this.mOverrideSoundSettingDic, stateInfo, layerIndex, ref key, ref position );

			ProcSoundSignal( stateInfo, layerIndex, key, position );

			break;

		// コマンドの場合.
		case Define.Signal.AnimatorSignalTypeEnum.Command:
			// このシグナルタイプが処理停止状態ならば何もせずに返す.
			if( this.mIsSuspendCommandSignal )
			{
				// Break here has the same effect as return in the other cases, as nothing follows
				// the switch.
				break;
			}
			
			OverrideSetting( this.mOverrideCommandSettingDic, stateInfo, layerIndex, ref key, ref position );

			ProcCommandSignal( stateInfo, layerIndex, key, position );
			break;

		// 足音.
		case Define.Signal.AnimatorSignalTypeEnum.FootStep:

			// Footsteps skip both the suspend check and the override lookup.
			ProcFootStepSignal( stateInfo, layerIndex, key, position );
			break;

		// 喋り.
		case Define.Signal.AnimatorSignalTypeEnum.Voice:
			// このシグナルタイプが処理停止状態ならば何もせずに返す.
			if( this.mIsSuspendVoiceSignal )
			{
				return;
			}
			
			OverrideSetting( this.mOverrideVoiceSettingDic, stateInfo, layerIndex, ref key, ref position );

			ProcVoiceSignal( stateInfo, layerIndex, key, position );
			break;
		}
	}

	//=============================================================================.
	//!	@brief		このアニメーターのコマンドの処理に登録されている処理を削除する.
	//=============================================================================.
	public void								ClearCommand()
	{
		// Setting the event to null from inside the class drops every handler at once, including
		// ones other objects added.
		this.CommandCallback = null;
	}

	//=============================================================================.
	//!	@brief		足音のサウンドのIDを取得する関数の登録.
	//=============================================================================.
	public void								RegisterGetFootStepSoundIdMethod( Func< int, int > method )
	{
		this.mGetFootStepSoundId = method;
	}

	//=============================================================================.
	//!	@brief		足音の音量を取得する関数の登録.
	//=============================================================================.
	public void								RegisterGetFootStepSoundVolumeMethod( Func< float > method )
	{
		this.mGetFootStepSoundVolume = method;
	}

	//=============================================================================.
	//!	@brief		足音のエフェクトのIDを取得する関数の登録.
	//=============================================================================.
	public void								RegisterGetFootStepEffectIdMethod( Func< int, int > method )
	{
		this.mGetFootStepEffectId = method;
	}

	//=============================================================================.
	//!	@brief		シグナルを停止する.
	//!	@details	他のステートに遷移するときだけ使用してください.
	//=============================================================================.
	public void								SuspendSignal( Define.Signal.AnimatorSignalTypeEnum signal_type )
	{
		// Only the four kinds with a flag are handled; passing FootStep does nothing. A suspension
		// lasts until ResumeSignal is called for the same kind.
		switch( signal_type )
		{
		case Define.Signal.AnimatorSignalTypeEnum.Effect:
			this.mIsSuspendEffectSignal = true;
			break;

		case Define.Signal.AnimatorSignalTypeEnum.Sound:
			this.mIsSuspendSoundSignal = true;
			break;

		case Define.Signal.AnimatorSignalTypeEnum.Command:
			this.mIsSuspendCommandSignal = true;
			break;

		case Define.Signal.AnimatorSignalTypeEnum.Voice:
			this.mIsSuspendVoiceSignal = true;
			break;
		}
	}

	//=============================================================================.
	//!	@brief		シグナルを再開する.
	//=============================================================================.
	public void								ResumeSignal( Define.Signal.AnimatorSignalTypeEnum signal_type )
	{
		switch( signal_type )
		{
		case Define.Signal.AnimatorSignalTypeEnum.Effect:
			this.mIsSuspendEffectSignal = false;
			break;

		case Define.Signal.AnimatorSignalTypeEnum.Sound:
			this.mIsSuspendSoundSignal = false;
			break;

		case Define.Signal.AnimatorSignalTypeEnum.Command:
			this.mIsSuspendCommandSignal = false;
			break;

		case Define.Signal.AnimatorSignalTypeEnum.Voice:
			this.mIsSuspendVoiceSignal = false;
			break;
		}
	}

	//=============================================================================.
	//!	@brief		上書きする設定.
	//!	@details	dic の中から一致する設定を検索して、もし見つかったらキーと座標を上書きする.
	//=============================================================================.
	private void 							OverrideSetting( Dictionary< int, OverrideSignalSetting > dic, AnimatorStateInfo stateInfo, int layerIndex, ref int key, ref Vector3 position )
	{
		// 辞書が null ならば何もしない.
		if( dic == null )
		{
			return;
		}

		// キーから辞書を検索.
		var setting = SystemUtility.GetValue( dic, key, null );
		
		// 見つからなかったり、ステートが一致していないのならば、返す.
		if( setting == null || ( string.IsNullOrEmpty( setting.StateName ) == false && stateInfo.IsName( setting.StateName ) == false ) )
		{
			// A setting applies only when its state name is empty or matches the playing state,
			// and its layer is negative or equal. Example: a setting for key 5 with StateName
			// "Normal.Walk" and LayerIndex 0 turns key 5 into NewKey only while that state plays
			// on layer 0. Elsewhere, key 5 passes through unchanged.
			return;
		}
		// レイヤーが指定されていて一致していないのならば、返す.
		if( setting.LayerIndex > -1 && setting.LayerIndex != layerIndex )
		{
			return;
		}
		// 引数で取得したキーと座標の変数を書き換える.
		key = setting.NewKey;
		// A dictionary holds one setting per key, so a key has at most one override target per
		// kind.
		position = setting.NewPosition;
	}
	
	//=============================================================================.
	//!	@brief		エフェクトの処理.
	//=============================================================================.
	protected virtual void					ProcEffectSignal( AnimatorStateInfo stateInfo, int layerIndex, int key, Vector3 position )
	{
		// エフェクト作成.
		EffectFactory.Instance.Create( key, ( effect ) =>
			{
				// 位置指定.
				effect.SetPosition( this.GetRelativePosition( position ) );
				// The effect is placed at the offset turned by this object's facing and given this
				// object's rotation. Footstep effects below get the position but not the rotation.
				effect.SetRotation( this.transform.rotation );
				
				// パーティクルの再生開始.
				effect.Play( true, 0.0f );
			}, false
		);
	}

	//=============================================================================.
	//!	@brief		サウンドの処理.
	//=============================================================================.
	protected virtual void					ProcSoundSignal( AnimatorStateInfo stateInfo, int layerIndex, int key, Vector3 position )
	{
		// Sound and voice handlers use only the key; the position passed through is ignored.
		SoundManager.Instance.PlayOneShotSE( key, 1.0f );
	}
	
	//=============================================================================.
	//!	@brief		コマンドの処理.
	//=============================================================================.
	protected virtual void					ProcCommandSignal( AnimatorStateInfo stateInfo, int layerIndex, int key, Vector3 position )
	{
		if( CommandCallback != null )
		{
			// Unlike the other handlers, this one passes neither the key nor the position to the
			// subscribers.
			CommandCallback();
		}
	}
	
	//=============================================================================.
	//!	@brief		足音の処理.
	//=============================================================================.
	protected virtual void					ProcFootStepSignal( AnimatorStateInfo stateInfo, int layerIndex, int key, Vector3 position )
	{
		if( this.mGetFootStepEffectId != null )
		{
			// 足音エフェクトのIDを取得して、返ってきたIDが -1 でないならばエフェクトのIDとして再生.
			int effect_id = this.mGetFootStepEffectId( key );
			// Effect and sound lookups are independent, so one footstep can produce an effect, a
			// sound, both or neither.
			if( effect_id != -1 )
			{
				EffectFactory.Instance.Create( effect_id, ( effect ) =>
					{
						if( effect != null )
						{
							// 位置指定.
							effect.SetPosition( this.GetRelativePosition( position ) );
							// パーティクルの再生開始.
							effect.Play( true, 0.0f );
						}
					}, false
				);
			}
		}
		
		if( this.mGetFootStepSoundId != null )
		{
			// 足音サウンドのIDを取得して、返ってきたIDが -1 でないならばサウンドのIDとして再生.
			int sound_id = this.mGetFootStepSoundId( key );
			if( sound_id != -1 )
			{
				float volume = 1.0f;
				if( this.mGetFootStepSoundVolume != null )
				{
					// The volume is requested for each footstep, so it can change between steps.
					volume = this.mGetFootStepSoundVolume();
				}

				SoundManager.Instance.PlayOneShotSE( sound_id, volume );
			}
		}
	}

	//=============================================================================.
	//!	@brief		セリフ再生の処理.
	//=============================================================================.
	protected virtual void					ProcVoiceSignal( AnimatorStateInfo stateInfo, int layerIndex, int key, Vector3 position )
	{
		SoundManager.Instance.PlayVoice( key, 1.0f, null );
	}

	//=============================================================================.
	//!	@brief		オブジェクトから見た相対位置を算出する.
	//=============================================================================.
	protected Vector3						GetRelativePosition( Vector3 position )
	{
		// Only the horizontal facing is used: the offset's x and z are turned by the x and z of
		// forward, and y is added unchanged. Example: with forward (1,0,0), offset (1,0,2) gives
		// origin plus (2,0,-1). The z part goes ahead and the x part goes to the right.
		var rot = this.transform.forward;
		var origin = this.transform.position;
		return new Vector3(
			origin.x + ( position.x * rot.z + position.z * rot.x ),
			origin.y + position.y,
			origin.z + ( position.x * -rot.x + position.z * rot.z )
		);
	}
}
