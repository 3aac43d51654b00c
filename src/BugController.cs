/*
 * Drives one bug in the farm scene. Initialize builds its unit, sound, command and movement
 * pattern from a data model, and Update advances that pattern every frame unless Stay has paused
 * it. The pattern learns of approaches and departures through the collision executor's callbacks,
 * and when it signals elimination the bug starts fading out. FadeOut collects the materials of all
 * child renderers; Update then lerps their alpha to zero over 0.8 seconds, deactivates the bug and
 * calls the end callback. Catch stops collision, navigation, sound and any fade in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 昆虫クラス.
/// </summary>
public class BugController : MonoBehaviour, ICommandHolderObject
{
    /// <summary>
    /// NavMeshController.
    /// </summary>
    [SerializeField]
    private NavMeshAgentController mAgentController = null;

    /// <summary>
    /// UnitController.
    /// </summary>
    private UnitController mUnitController = null;

    /// <summary>
    /// 挙動ボタンの情報.
    /// </summary>
    private ICommand[] mCommands = null;

    /// <summary>
    /// 近寄りのあたり判定の実行クラス.
    /// </summary>
    [SerializeField]
    private ApproachCollisionExecutor mApproachCollisionExecutor = null;

    /// <summary>
    /// 環境音コントローラー.
    /// </summary>
    [SerializeField]
    private EnvironmentSoundController mEnvironmentSoundController = null;

    /// <summary>
    /// 昆虫のデータ.
    /// </summary>
    private BugDataModel mBugModel = null;

    /// <summary>
    /// 昆虫の行動パターン.
    /// </summary>
    private BugActionPattern mBugActionPatternController = null;

    /// <summary>
    /// 停止しているか.
    /// </summary>
    private bool mIsStay = false;

    /// <summary>
    /// フェードアウトの時間.
    /// </summary>
    private float mFadeTime = 0.0f;

    /// <summary>
    /// フェードアウト終了コールバック.
    /// </summary>
    private Action mFadeOutEndCallback = null;

    /// <summary>
    /// フェードアウトしているか.
    /// </summary>
    private bool mIsFadeOut = false;

    /// <summary>
    /// マテリアル.
    /// </summary>
    private Material[] mMaterials = null;

    /// <summary>
    /// フェードアウトの開始色.
    /// </summary>
    private static readonly Color FADE_START_COLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    /// <summary>
    /// フェードアウトの終了色.
    /// </summary>
    private static readonly Color FADE_END_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    /// <summary>
    /// プロパティ.
    /// </summary>
    public int Id
    {
        // Returns -1 until Initialize has stored a model.
        get { return mBugModel != null ? mBugModel.Id : -1; }
    }

    /// <summary>
    /// プロパティ.
    /// </summary>
    public Define.Object.TypeEnum Type
    {
        get { return Define.Object.TypeEnum.Animal; }
    }

    /// <summary>
    /// プロパティ.
    /// </summary>
    public Vector3 LocalPosition
    {
        get { return this.transform.localPosition; }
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
    /// 昆虫のデータを取得.
    /// </summary>
    public BugDataModel BugModel
    {
        get { return mBugModel; }
    }

    /// <summary>
    /// プロパティ：フェードアウト中.
    /// </summary>
    public bool IsFadeOut
    {
        get { return mIsFadeOut; }                
    }

    /// <summary>
    /// 初期化する.
    /// </summary>
    public void Initialize(BugDataModel model, Action end_callback)
    {
        mBugModel = model;

        // With no model or no master data nothing is built. Commands stays null, the pattern stays
        // null and Update only runs the fade check.
        if (mBugModel == null || mBugModel.BugData == null) return;

        mIsFadeOut = false;
        mIsStay    = false;

        // データの格納.
        mUnitController = SingletonMonoBehaviour<UnitFactory>.Instance.CreateBug(mBugModel.BugData.Id, this.transform);

        // 環境音.
        if (mEnvironmentSoundController != null)
        {
            mEnvironmentSoundController.Initialize(mBugModel.BugData.SoundId);
        }

        // 位置と回転.
        this.transform.position = model.Position;
        this.transform.rotation = model.Rotation;

        // 挙動ボタンの初期化.
        mCommands = new ICommand[1] { new BugCatchingCommand(this) };

        // 行動パターン.
        var pattern_id = (Define.Bug.ActionPatternEnum)mBugModel.BugData.ActionPatternId;
        // Speed, transform, unit and navigation agent are handed to the pattern, which moves the
        // bug through them.
        mBugActionPatternController = Define.Bug.GetActionPatternController(pattern_id, mBugModel.BugData.MoveSpeed, this.transform, this.UnitController, this.NavMeshAgentController);

        // 木にくっついているやつは飛び立つ音があるので.
        if(pattern_id == Define.Bug.ActionPatternEnum.StickTree && mBugModel.BugData.SoundId != -1)
        {
            // A tree-clinging bug uses the sound id one past its ambient sound as its fly-away
            // sound. A SoundId of -1 means the bug has no sound, so nothing is set then.
            mBugActionPatternController.SetFlyAwaySoundId(mBugModel.BugData.SoundId + 1);
        }

        // あたり判定の実行クラスにコールバックを格納.
        if (mApproachCollisionExecutor != null && mBugActionPatternController != null)
        {
            // The pattern's own approach and leave handlers become the executor's callbacks, so
            // trigger contacts reach the pattern directly.
            mApproachCollisionExecutor.Initialize(mBugActionPatternController.OnApproach, mBugActionPatternController.OnLeave);
        }

        // 消えて endコール.
        mFadeOutEndCallback = end_callback;
    }

    /// <summary>
    /// 昆虫を停止.
    /// </summary>
    public void Stay()
    {
        // The flag also makes Update return early, which freezes both the fade and the pattern.
        mIsStay = true;

        if (mAgentController != null && mAgentController.IsEnabled())
        {
            mAgentController.Stay();
        }
    }

    /// <summary>
    /// 昆虫を再開.
    /// </summary>
    public void Resume()
    {
        // Resume acts only after Stay, so calling it on a running bug leaves the agent untouched.
        if (!mIsStay) return;

        mIsStay = false;

        if (mAgentController != null && mAgentController.IsEnabled())
        {
            mAgentController.Resume();
        }
    }

    /// <summary>
    /// フェードアウト.
    /// </summary>
    public void FadeOut(Action end_callback = null)
    {
        // 呼び出し元の終了コールバックがあればそれを呼ぶ.
        if (end_callback != null) mFadeOutEndCallback = end_callback;

        // The pattern is told first so it can begin its own exit, which the hopping and tree
        // patterns do by flying away.
        if (mBugActionPatternController != null)
        {
            mBugActionPatternController.OnFadeOut();
        }

        // 環境音を止める.
        if (mEnvironmentSoundController != null)
        {
            mEnvironmentSoundController.Stop();
        }

        // Materials are collected again on each call. Renderer.materials returns per-renderer
        // instances, so the colour changes do not affect shared materials. If none are found,
        // mIsFadeOut is left unchanged and no fade starts.
        mMaterials = null;

        var renderers = GetComponentsInChildren<Renderer>();

        if (renderers == null) return;

        var materials = new System.Collections.Generic.List<Material>();
        for (var i = 0; i < renderers.Length; ++i)
        {
            materials.AddRange(renderers[i].materials);
        }

        mMaterials = materials.ToArray();

        if (mMaterials == null || mMaterials.Length == 0) return;

        // Restarts the timer; from here Update drives the fade.
        mFadeTime   = 0.0f;
        mIsFadeOut = true;
    }

    /// <summary>
    /// 昆虫を取る.
    /// </summary>
    public void Catch()
    {
        // 近寄りのあたり判定を消す.
        SystemUtility.Deactivate(mApproachCollisionExecutor);

        // ナビメッシュも消す.
        this.NavMeshAgentController.SetEnabled(false);

        // フェードアウトを取り消す.
        CancelFadeOut();

        // 環境音を止める.
        if (mEnvironmentSoundController != null)
        {
            mEnvironmentSoundController.Stop();
        }
    }

    /// <summary>
    /// アウトライン表示
    /// </summary>
    public void ShowOutline()
    {
        // 現状は表示しない
    }

    /// <summary>
    /// アウトライン解除
    /// </summary>
    public void HideOutline()
    {
        // 現状は表示しない
    }

    /// <summary>
    /// フェードアウトのキャンセル.
    /// </summary>
    private void CancelFadeOut()
    {
        // Only a running fade is undone, and every collected material goes back to full opacity.
        if (!mIsFadeOut) return;

        mIsFadeOut = false;

        for (var i = 0; i < mMaterials.Length; ++i)
        {
            mMaterials[i].color = FADE_START_COLOR;
        }
    }

    /// <summary>
    /// 起動.
    /// </summary>
    private void Awake()
    {

    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        // While paused, neither the fade nor the pattern advances.
        if (mIsStay) return;

        // フェードアウト.
        if (mIsFadeOut)
        {
            // At 1.25 per second the lerp factor reaches 1 after 0.8 s. Color.Lerp clamps the
            // factor, so any overshoot stays fully transparent.
            mFadeTime += Time.deltaTime * 1.25f;

            var color = Color.Lerp(FADE_START_COLOR, FADE_END_COLOR, mFadeTime);
            for (var i = 0; i < mMaterials.Length; ++i)
            {
                mMaterials[i].color = color;
            }

            // On completion this component is passed to SystemUtility.Deactivate and the end
            // callback runs. For bugs created by the group, that callback removes and destroys the
            // bug.
            if (mFadeTime >= 1.0f)
            {
                SystemUtility.Deactivate(this);

                if (mFadeOutEndCallback != null)
                {
                    mFadeOutEndCallback();
                }
            }
        }

        // 行動パターンの更新.
        if (mBugActionPatternController != null)
        {
            // The pattern keeps updating in the same frame even while the bug is fading.
            mBugActionPatternController.Update(Time.deltaTime);

            // 逃げて消えていたら.
            if (!mIsFadeOut && mBugActionPatternController.IsElimination)
            {
                // The mIsFadeOut check makes elimination start the fade only once, instead of
                // restarting it every frame.
                FadeOut();
            }

            // 飛ぶ音が終わっていたら.
            if (!mBugActionPatternController.IsChirp && mEnvironmentSoundController != null)
            {
                // The ambient sound is stopped whenever the pattern reports that it is no longer
                // chirping.
                mEnvironmentSoundController.Stop();
            }
        }
    }
}
