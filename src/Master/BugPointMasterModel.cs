using System.Collections.Generic;

/// <summary>
/// 昆虫の出現地点マスタの行(地点と昆虫ごと).
/// </summary>
public class BugPointMasterModel
{
    /// <summary>
    /// id の列名.
    /// </summary>
    public const string COLUMN_ID = "id";

    /// <summary>
    /// bug_id の列名.
    /// </summary>
    public const string COLUMN_BUG_ID = "bug_id";

    /// <summary>
    /// season の列名.
    /// </summary>
    public const string COLUMN_SEASON = "season";

    /// <summary>
    /// start_time の列名.
    /// </summary>
    public const string COLUMN_START_TIME = "start_time";

    /// <summary>
    /// end_time の列名.
    /// </summary>
    public const string COLUMN_END_TIME = "end_time";

    /// <summary>
    /// weather の列名.
    /// </summary>
    public const string COLUMN_WEATHER = "weather";

    /// <summary>
    /// weight の列名.
    /// </summary>
    public const string COLUMN_WEIGHT = "weight";


    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugPointMasterModel(Dictionary<string, string> row)
    {
        this.Id        = int.Parse(row[COLUMN_ID]);
        this.BugId     = int.Parse(row[COLUMN_BUG_ID]);
        this.Season    = int.Parse(row[COLUMN_SEASON]);
        this.StartTime = int.Parse(row[COLUMN_START_TIME]);
        this.EndTime   = int.Parse(row[COLUMN_END_TIME]);
        this.Weather   = int.Parse(row[COLUMN_WEATHER]);
        this.Weight    = int.Parse(row[COLUMN_WEIGHT]);
    }

    /// <summary>
    /// プロパティ：地点ID(BugPointController のID).
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// プロパティ：昆虫ID.
    /// </summary>
    public int BugId { get; private set; }

    /// <summary>
    /// プロパティ：季節(-1で制限なし).
    /// </summary>
    public int Season { get; private set; }

    /// <summary>
    /// プロパティ：出現開始の時(-1で制限なし).
    /// </summary>
    public int StartTime { get; private set; }

    /// <summary>
    /// プロパティ：出現終了の時(-1で制限なし).
    /// </summary>
    public int EndTime { get; private set; }

    /// <summary>
    /// プロパティ：天気(-1で制限なし).
    /// </summary>
    public int Weather { get; private set; }

    /// <summary>
    /// プロパティ：抽選の重み.
    /// </summary>
    public int Weight { get; private set; }
}
