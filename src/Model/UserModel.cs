using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユーザーデータ.
/// </summary>
[Serializable]
public class UserModel
{
    /// <summary>
    /// オプション.
    /// </summary>
    [SerializeField] private OptionModel mOption = new OptionModel();

    /// <summary>
    /// ゲーム内時間.
    /// </summary>
    [SerializeField] private TimeModel mTime = new TimeModel();

    /// <summary>
    /// 天気.
    /// </summary>
    [SerializeField] private Define.Weather.TypeEnum mWeather = Define.Weather.TypeEnum.Sunny;

    /// <summary>
    /// 牧場.
    /// </summary>
    [SerializeField] private FarmModel mFarm = new FarmModel();

    /// <summary>
    /// 持ち物.
    /// </summary>
    [SerializeField] private InventoryModel mInventory = new InventoryModel();

    /// <summary>
    /// NPCのデータ.
    /// </summary>
    [SerializeField] private List<NpcModel> mNpcs = new List<NpcModel>();

    /// <summary>
    /// ミニゲームの練習モードか.
    /// </summary>
    [SerializeField] private bool mIsMiniGamePracticeMode = false;

    /// <summary>
    /// シューティングの最高スコア.
    /// </summary>
    [SerializeField] private int mShootingBestScore = 0;


    /// <summary>
    /// プロパティ：オプション.
    /// </summary>
    public OptionModel Option { get { return mOption; } }

    /// <summary>
    /// プロパティ：ゲーム内時間.
    /// </summary>
    public TimeModel Time { get { return mTime; } }

    /// <summary>
    /// プロパティ：天気.
    /// </summary>
    public Define.Weather.TypeEnum Weather { get { return mWeather; } }

    /// <summary>
    /// プロパティ：牧場.
    /// </summary>
    public FarmModel Farm { get { return mFarm; } }

    /// <summary>
    /// プロパティ：持ち物.
    /// </summary>
    public InventoryModel Inventory { get { return mInventory; } }

    /// <summary>
    /// プロパティ：ミニゲームの練習モードか.
    /// </summary>
    public bool IsMiniGamePracticeMode { get { return mIsMiniGamePracticeMode; } }

    /// <summary>
    /// プロパティ：シューティングの最高スコア.
    /// </summary>
    public int ShootingBestScore
    {
        get { return mShootingBestScore; }
        set { mShootingBestScore = value; }
    }

    /// <summary>
    /// NPCのデータを取得.
    /// </summary>
    public NpcModel GetNpc(int id)
    {
        return mNpcs.Find(x => x.Id == id);
    }
}

/// <summary>
/// オプション.
/// </summary>
[Serializable]
public class OptionModel
{
    /// <summary>
    /// 言語.
    /// </summary>
    public enum LanguageEnum
    {
        Japanese,
        English,
        French,
        Italian,
        German,
        Spanish,
    }

    /// <summary>
    /// 言語.
    /// </summary>
    [SerializeField] private LanguageEnum mLanguage = LanguageEnum.Japanese;


    /// <summary>
    /// 英・仏・伊・独・西か(単語単位で改行する言語).
    /// </summary>
    public bool GetIsEFIGSLanguage()
    {
        return mLanguage != LanguageEnum.Japanese;
    }
}

/// <summary>
/// ゲーム内時間.
/// </summary>
[Serializable]
public class TimeModel
{
    /// <summary>
    /// 1日の分.
    /// </summary>
    private const int MINUTES_IN_DAY = 24 * 60;

    /// <summary>
    /// 経過した分.
    /// </summary>
    [SerializeField] private float mTotalMinutes = 0.0f;


    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public TimeModel()
    {
    }

    /// <summary>
    /// コンストラクタ(経過分の指定).
    /// </summary>
    public TimeModel(float total_minutes)
    {
        mTotalMinutes = total_minutes;
    }

    /// <summary>
    /// プロパティ：季節.
    /// </summary>
    public Define.Season.TypeEnum Season
    {
        get { return (Define.Season.TypeEnum)((int)(mTotalMinutes / MINUTES_IN_DAY) / Define.Season.DAYS % 4); }
    }

    /// <summary>
    /// プロパティ：時.
    /// </summary>
    public int Hour
    {
        get { return (int)(mTotalMinutes % MINUTES_IN_DAY) / 60; }
    }

    /// <summary>
    /// 時間を進める.
    /// </summary>
    public void AddMinutes(float minutes)
    {
        mTotalMinutes += minutes;
    }

    /// <summary>
    /// 複製.
    /// </summary>
    public TimeModel Clone()
    {
        return new TimeModel(mTotalMinutes);
    }

    /// <summary>
    /// もう一方との差(分).
    /// </summary>
    public int GetDiffDateTimeMinutes(TimeModel other)
    {
        return (int)Math.Abs(other.mTotalMinutes - mTotalMinutes);
    }
}

/// <summary>
/// 牧場のデータ.
/// </summary>
[Serializable]
public class FarmModel
{
    /// <summary>
    /// 昆虫を捕まえた場所.
    /// </summary>
    [SerializeField] private List<BugPointModel> mBugPoints = new List<BugPointModel>();

    /// <summary>
    /// 保存してある昆虫のデータ.
    /// </summary>
    [SerializeField] private List<BugDataModel> mBugs = new List<BugDataModel>();

    /// <summary>
    /// 持っている家具.
    /// </summary>
    [SerializeField] private List<int> mFurnitureIds = new List<int>();


    /// <summary>
    /// 昆虫を捕まえた場所を取得.
    /// </summary>
    public BugPointModel GetBugPoint(int id)
    {
        return mBugPoints.Find(x => x.Id == id);
    }

    /// <summary>
    /// 昆虫を捕まえた場所を追加.
    /// </summary>
    public void AddBugPoint(BugPointModel point)
    {
        mBugPoints.Add(point);
    }

    /// <summary>
    /// 昆虫を捕まえた場所を削除.
    /// </summary>
    public void RemoveBugPoint(BugPointModel point)
    {
        mBugPoints.Remove(point);
    }

    /// <summary>
    /// 保存してある昆虫のデータを取得.
    /// </summary>
    public BugDataModel GetBugData(int bug_id)
    {
        return mBugs.Find(x => x.BugId == bug_id);
    }

    /// <summary>
    /// 家具を持っているか.
    /// </summary>
    public bool HasFurniture(int furniture_id)
    {
        return mFurnitureIds.Contains(furniture_id);
    }
}

/// <summary>
/// 昆虫を捕まえた場所.
/// </summary>
[Serializable]
public class BugPointModel
{
    /// <summary>
    /// 捕まえた場所のID.
    /// </summary>
    [SerializeField] private int mId = 0;

    /// <summary>
    /// 捕まえた時間.
    /// </summary>
    [SerializeField] private TimeModel mCatchTime = new TimeModel();


    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugPointModel()
    {
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugPointModel(int id, TimeModel catch_time)
    {
        mId        = id;
        mCatchTime = catch_time;
    }

    /// <summary>
    /// プロパティ：ID(BugPointController のID).
    /// </summary>
    public int Id { get { return mId; } }

    /// <summary>
    /// プロパティ：捕まえた時間.
    /// </summary>
    public TimeModel CatchTime { get { return mCatchTime; } }
}

/// <summary>
/// 持ち物.
/// </summary>
[Serializable]
public class InventoryModel
{
    /// <summary>
    /// 手に持っているアイテム.
    /// </summary>
    [SerializeField] private int mItemIdInHand = -1;

    /// <summary>
    /// 持てる数.
    /// </summary>
    [SerializeField] private int mCapacity = 10;

    /// <summary>
    /// 持っているアイテム.
    /// </summary>
    [SerializeField] private List<int> mItemIds = new List<int>();


    /// <summary>
    /// プロパティ：持っているアイテム.
    /// </summary>
    public List<int> ItemIds { get { return mItemIds; } }

    /// <summary>
    /// 手に持っているアイテムのID.
    /// </summary>
    public int GetItemIdInHand()
    {
        return mItemIdInHand;
    }

    /// <summary>
    /// いっぱいか.
    /// </summary>
    public bool IsFull()
    {
        return mItemIds.Count >= mCapacity;
    }

    /// <summary>
    /// アイテムを追加.
    /// </summary>
    public void AddItem(int item_id)
    {
        mItemIds.Add(item_id);
    }
}

/// <summary>
/// NPCのデータ.
/// </summary>
[Serializable]
public class NpcModel
{
    /// <summary>
    /// ID.
    /// </summary>
    [SerializeField] private int mId = 0;

    /// <summary>
    /// 位置.
    /// </summary>
    [SerializeField] private Vector3 mPosition = Vector3.zero;


    /// <summary>
    /// プロパティ：ID.
    /// </summary>
    public int Id { get { return mId; } }

    /// <summary>
    /// プロパティ：位置.
    /// </summary>
    public Vector3 Position { get { return mPosition; } }
}
