/*
 * Describes the catch action a player can take on one bug: its label text, its action button, its
 * farm state and an action model built from the item in hand. CanExecute requires free inventory
 * space, and GetWarningMessage gives the text shown when it is full. IsValid checks the held item,
 * the presence of a bug controller and whether the bug is fading out. Execute reports success
 * exactly when IsValid passes, and it never produces a response.
 */
using System;
using Main.Model;
using UnityEngine;

/// <summary>
/// 昆虫取り挙動クラス.
/// </summary>
public class BugCatchingCommand : AbstractCommand
{
    /// <summary>
    /// プロパティ：挙動対象の昆虫.
    /// </summary>
    public BugController BugController { get; private set; }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugCatchingCommand(BugController controller)
    {
        // The controller may be null; IsValid then reports the command as invalid.
        this.BugController = controller;
    }

    /// <summary>
    /// 挙動実行.
    /// </summary>
    public override bool Execute(out ResponseModel response)
    {
        // The out parameter must be assigned on every path, and this command has no response model
        // to return.
        response = null;

        // 成功扱い.
        if (IsValid() == true) return true;

        // 失敗.
        return false;
    }

    /// <summary>
    /// 挙動についての文章を取得.
    /// </summary>
    public override string GetCommandName()
    {
        return SingletonMonoBehaviour<MasterManager>.Instance.TextMaster.GetText(Define.Text.Command.ID_5042_0000); // 捕まえる.
    }

    /// <summary>
    /// アクションボタン番号を取得.
    /// </summary>
    public override int GetButton()
    {
        return 12;
    }

    /// <summary>
    /// 昆虫の挙動に伴うアクションの情報を取得.
    /// </summary>
    public override ActionModel[] GetActions()
    {
        // The single action carries no specific action id and uses whatever item id is in hand
        // when this is called.
        return new ActionModel[] { new ActionModel(Define.Action.Id.None, SingletonMonoBehaviour<UserManager>.Instance.User.Inventory.GetItemIdInHand()) };
    }

    /// <summary>
    /// ステータスの取得.
    /// </summary>
    public override Define.Scene.Farm.StateEnum GetState()
    {
        return Define.Scene.Farm.StateEnum.BugCatching;
    }

    /// <summary>
    /// 挙動実行可能か.
    /// </summary>
    public override bool CanExecute()
    {
        // インベントリが埋まっていなければOK.
        return !SingletonMonoBehaviour<UserManager>.Instance.User.Inventory.IsFull();
    }

    /// <summary>
    /// 挙動を実行できない時に表示する警告文.
    /// </summary>
    public override string GetWarningMessage()
    {
        return SingletonMonoBehaviour<MasterManager>.Instance.TextMaster.GetText(Define.Text.Narration.ID_6000_0000); // 荷物がいっぱいで持てない！
    }

    /// <summary>
    /// 有効.
    /// </summary>
    public override bool IsValid()
    {
        // 昆虫取りアイテム(網)を手に持っていない場合.
        if (Define.Item.IsBugCatchingItems(SingletonMonoBehaviour<UserManager>.Instance.User.Inventory.GetItemIdInHand()) == false) return false;

        // コントローラーが存在しない場合.
        if (this.BugController == null) return false;

        // フェードアウト中.
        if (this.BugController.IsFadeOut == true) return false;

        // それ以外.
        return true;
    }
}
