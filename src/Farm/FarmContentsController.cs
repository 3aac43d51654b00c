/*
 * Runs the farm scene: it spawns bugs at empty points, advances the user's clock each frame and,
 * on every hour change, calls CheckAllBugs and spawns again. In the Normal state it shows the
 * valid commands of the object the CollisionDetector holds as button text. A button press executes
 * the first matching command and switches to that command's state. Bug catching stops all bugs and
 * plays the command's actions in sequence on the player. It then adds the item, records the point,
 * removes the bug and returns to Normal.
 */
using System.Collections.Generic;
using UnityEngine;
using Main.Model;

/// <summary>
/// 牧場の管理クラス(昆虫を湧かせ、時間を進め、挙動ボタンを実行する).
/// </summary>
public class FarmContentsController : MonoBehaviour
{
    /// <summary>
    /// 昆虫の出る場所.
    /// </summary>
    [SerializeField]
    private BugPointController[] mBugPointControllers = null;

    /// <summary>
    /// 昆虫の複数管理.
    /// </summary>
    [SerializeField]
    private BugGroupController mBugGroupController = null;

    /// <summary>
    /// プレイヤーのあたり判定.
    /// </summary>
    [SerializeField]
    private CollisionDetector mCollisionDetector = null;

    /// <summary>
    /// プレイヤーのユニット.
    /// </summary>
    [SerializeField]
    private UnitController mPlayerUnitController = null;

    /// <summary>
    /// UI.
    /// </summary>
    private FarmUIController mUIController = null;

    /// <summary>
    /// 状態.
    /// </summary>
    private StateMachine<Define.Scene.Farm.StateEnum> mStateMachine = new StateMachine<Define.Scene.Farm.StateEnum>();

    /// <summary>
    /// 実行中の挙動.
    /// </summary>
    private ICommand mCurrentCommand = null;

    /// <summary>
    /// 前回の時.
    /// </summary>
    private int mHour = 0;

    /// <summary>
    /// 開始.
    /// </summary>
    private void Start()
    {
        PopBugs();

        // The hour is captured after the first spawn, so Update reacts only to later hour changes.
        mHour = SingletonMonoBehaviour<UserManager>.Instance.User.Time.Hour;

        mUIController = SingletonMonoBehaviour<UIManager>.Instance.Open(Define.UI.TypeEnum.FarmUI) as FarmUIController;

        SingletonMonoBehaviour<InputManager>.Instance.InputButtonDownCallback += InputButtonDownCallback;

        // Normal runs UpdateNormal every frame; BugCatching has only a begin callback, so catching
        // is driven by action end callbacks, not by Update.
        mStateMachine.Register(Define.Scene.Farm.StateEnum.Normal, null, UpdateNormal);
        mStateMachine.Register(Define.Scene.Farm.StateEnum.BugCatching, BeginBugCatching);
        mStateMachine.ChangeState(Define.Scene.Farm.StateEnum.Normal);
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        var user = SingletonMonoBehaviour<UserManager>.Instance.User;
        // Time advances by deltaTime × MINUTES_PER_SECOND minutes, so at 60 frames per second each
        // frame adds a sixtieth of that constant.
        user.Time.AddMinutes(Time.deltaTime * Define.Scene.Farm.MINUTES_PER_SECOND);

        // 時が変わったら条件を満たしていない昆虫を退場させ、昆虫のいない場所に湧かせる.
        if (user.Time.Hour != mHour)
        {
            mHour = user.Time.Hour;
            // CheckAllBugs runs first, so points it empties can be refilled by the PopBugs call
            // right after.
            mBugGroupController.CheckAllBugs(mHour, user.Weather);
            PopBugs();
        }

        mStateMachine.Update();
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    private void OnDestroy()
    {
        SingletonMonoBehaviour<InputManager>.Instance.InputButtonDownCallback -= InputButtonDownCallback;
    }

    /// <summary>
    /// 昆虫のいない場所に昆虫を湧かせる.
    /// </summary>
    private void PopBugs()
    {
        var user = SingletonMonoBehaviour<UserManager>.Instance.User;
        var bugs = mBugGroupController.GetComponentsInChildren<BugController>();
        for (var i = 0; i < mBugPointControllers.Length; ++i)
        {
            var point_id = mBugPointControllers[i].PointId;
            // A point counts as occupied when any bug's master row has that PointId. The bug array
            // is gathered once, so bugs spawned in this loop are not seen by later points.
            if (System.Array.Exists(bugs, x => x.BugModel.BugData.PointId == point_id)) continue;

            mBugPointControllers[i].PopBug(mBugGroupController, user.Time, user.Weather);
        }
    }

    /// <summary>
    /// 通常時：近くの有効な挙動をボタンに表示.
    /// </summary>
    private void UpdateNormal()
    {
        var names = new List<string>();
        var commands = GetValidCommands();
        for (var i = 0; i < commands.Count; ++i)
        {
            names.Add(commands[i].GetCommandName());
        }

        // Two commands named A and B give "A B", and none gives an empty string.
        mUIController.SetCommandName(string.Join(" ", names));
    }

    /// <summary>
    /// 近くのオブジェクトの有効な挙動.
    /// </summary>
    private List<ICommand> GetValidCommands()
    {
        var list = new List<ICommand>();
        var holder = mCollisionDetector.CommandHolder;
        // The NPC returns null Commands, which yields an empty list and so empty button text.
        if (holder == null || holder.Commands == null) return list;

        for (var i = 0; i < holder.Commands.Length; ++i)
        {
            if (holder.Commands[i].IsValid()) list.Add(holder.Commands[i]);
        }

        return list;
    }

    /// <summary>
    /// ボタンが押された時：そのボタンの挙動を実行.
    /// </summary>
    private void InputButtonDownCallback(InputButtonModel buttons)
    {
        // Presses during bug catching are ignored, so a second command cannot start mid-action.
        if (mStateMachine.CurrentState != Define.Scene.Farm.StateEnum.Normal) return;

        var commands = GetValidCommands();
        for (var i = 0; i < commands.Count; ++i)
        {
            // Only the first valid command whose button was pressed is handled; the loop returns
            // after it, whatever the outcome.
            if (!buttons.Has(commands[i].GetButton())) continue;

            if (!commands[i].CanExecute())
            {
                mUIController.SetMessage(commands[i].GetWarningMessage());
                return;
            }

            ResponseModel response;
            if (commands[i].Execute(out response))
            {
                mUIController.SetMessage(string.Empty);
                // mCurrentCommand must be set before ChangeState, because BeginBugCatching reads
                // it.
                mCurrentCommand = commands[i];
                mStateMachine.ChangeState(commands[i].GetState());
            }

            return;
        }
    }

    /// <summary>
    /// 昆虫取りの開始：昆虫を止めてアクションを順に再生する.
    /// </summary>
    private void BeginBugCatching()
    {
        // Requires that the command leading to BugCatching be a BugCatchingCommand, or the cast
        // throws InvalidCastException.
        var bug = ((BugCatchingCommand)mCurrentCommand).BugController;
        bug.Catch();
        mBugGroupController.Stay();
        mUIController.SetCommandName(string.Empty);

        // The bug is captured in the closure, so EndBugCatching gets this bug even if
        // mCurrentCommand changes.
        PlayActions(mCurrentCommand.GetActions(), 0, () => EndBugCatching(bug));
    }

    /// <summary>
    /// アクションを順に再生.
    /// </summary>
    private void PlayActions(ActionModel[] actions, int index, System.Action end_callback)
    {
        // With two actions this plays index 0, then 1, then calls end_callback. An empty array
        // calls it at once.
        if (index >= actions.Length)
        {
            end_callback();
            return;
        }

        mPlayerUnitController.PlayAction(actions[index].Id, Define.Action.TRANSITION_DURATION, () => PlayActions(actions, index + 1, end_callback));
    }

    /// <summary>
    /// 昆虫取りの終了：持ち物に入れ、捕まえた場所を記録して通常に戻る.
    /// </summary>
    private void EndBugCatching(BugController bug)
    {
        var user = SingletonMonoBehaviour<UserManager>.Instance.User;
        user.Inventory.AddItem(bug.BugModel.BugData.ItemId);
        user.Farm.AddBugPoint(new BugPointModel(bug.BugModel.Id, user.Time.Clone()));

        mBugGroupController.RemoveBug(bug);
        mBugGroupController.Resume();
        // The held bug was just removed, so its outline and reference are dropped until a new
        // trigger enter.
        mCollisionDetector.Clear();

        mPlayerUnitController.PlayAction(Define.Action.Id.Idle, Define.Action.TRANSITION_DURATION);
        mStateMachine.ChangeState(Define.Scene.Farm.StateEnum.Normal);
    }
}
