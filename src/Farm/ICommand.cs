/// <summary>
/// 挙動ボタンの挙動.
/// </summary>
public interface ICommand
{
    /// <summary>
    /// 挙動実行.
    /// </summary>
    bool Execute(out ResponseModel response);

    /// <summary>
    /// 挙動についての文章を取得.
    /// </summary>
    string GetCommandName();

    /// <summary>
    /// アクションボタン番号を取得.
    /// </summary>
    int GetButton();

    /// <summary>
    /// 挙動に伴うアクションの情報を取得.
    /// </summary>
    ActionModel[] GetActions();

    /// <summary>
    /// 挙動を実行した時の牧場の状態.
    /// </summary>
    Define.Scene.Farm.StateEnum GetState();

    /// <summary>
    /// 挙動実行可能か.
    /// </summary>
    bool CanExecute();

    /// <summary>
    /// 挙動を実行できない時に表示する警告文.
    /// </summary>
    string GetWarningMessage();

    /// <summary>
    /// 有効か.
    /// </summary>
    bool IsValid();
}

/// <summary>
/// 挙動の基底.
/// </summary>
public abstract class AbstractCommand : ICommand
{
    /// <summary>
    /// 挙動実行.
    /// </summary>
    public abstract bool Execute(out ResponseModel response);

    /// <summary>
    /// 挙動についての文章を取得.
    /// </summary>
    public abstract string GetCommandName();

    /// <summary>
    /// アクションボタン番号を取得.
    /// </summary>
    public abstract int GetButton();

    /// <summary>
    /// 挙動に伴うアクションの情報を取得.
    /// </summary>
    public abstract ActionModel[] GetActions();

    /// <summary>
    /// 挙動を実行した時の牧場の状態.
    /// </summary>
    public abstract Define.Scene.Farm.StateEnum GetState();

    /// <summary>
    /// 挙動実行可能か.
    /// </summary>
    public abstract bool CanExecute();

    /// <summary>
    /// 挙動を実行できない時に表示する警告文.
    /// </summary>
    public abstract string GetWarningMessage();

    /// <summary>
    /// 有効か.
    /// </summary>
    public abstract bool IsValid();
}

/// <summary>
/// 挙動実行の応答.
/// </summary>
public class ResponseModel
{
}

/// <summary>
/// 挙動に伴うアクション.
/// </summary>
public class ActionModel
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public ActionModel(Define.Action.Id id, int item_id)
    {
        this.Id     = id;
        this.ItemId = item_id;
    }

    /// <summary>
    /// プロパティ：アクションID.
    /// </summary>
    public Define.Action.Id Id { get; private set; }

    /// <summary>
    /// プロパティ：アクションで使うアイテムID.
    /// </summary>
    public int ItemId { get; private set; }
}
