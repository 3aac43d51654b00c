using System.Collections.Generic;

/// <summary>
/// 昆虫マスタの行.
/// </summary>
public class BugMasterModel
{
    /// <summary>
    /// id の列名.
    /// </summary>
    public const string COLUMN_ID = "id";

    /// <summary>
    /// point_id の列名.
    /// </summary>
    public const string COLUMN_POINT_ID = "point_id";

    /// <summary>
    /// action_pattern_id の列名.
    /// </summary>
    public const string COLUMN_ACTION_PATTERN_ID = "action_pattern_id";

    /// <summary>
    /// move_speed の列名.
    /// </summary>
    public const string COLUMN_MOVE_SPEED = "move_speed";

    /// <summary>
    /// sound_id の列名.
    /// </summary>
    public const string COLUMN_SOUND_ID = "sound_id";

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
    /// furniture_id の列名.
    /// </summary>
    public const string COLUMN_FURNITURE_ID = "furniture_id";

    /// <summary>
    /// item_id の列名.
    /// </summary>
    public const string COLUMN_ITEM_ID = "item_id";


    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugMasterModel(Dictionary<string, string> row)
    {
        this.Id              = int.Parse(row[COLUMN_ID]);
        this.PointId         = int.Parse(row[COLUMN_POINT_ID]);
        this.ActionPatternId = int.Parse(row[COLUMN_ACTION_PATTERN_ID]);
        this.MoveSpeed       = float.Parse(row[COLUMN_MOVE_SPEED], System.Globalization.CultureInfo.InvariantCulture);
        this.SoundId         = int.Parse(row[COLUMN_SOUND_ID]);
        this.Season          = int.Parse(row[COLUMN_SEASON]);
        this.StartTime       = int.Parse(row[COLUMN_START_TIME]);
        this.EndTime         = int.Parse(row[COLUMN_END_TIME]);
        this.Weather         = int.Parse(row[COLUMN_WEATHER]);
        this.FurnitureId     = int.Parse(row[COLUMN_FURNITURE_ID]);
        this.ItemId          = int.Parse(row[COLUMN_ITEM_ID]);
    }

    /// <summary>
    /// プロパティ：昆虫ID.
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// プロパティ：出現するポイントID.
    /// </summary>
    public int PointId { get; private set; }

    /// <summary>
    /// プロパティ：行動パターン(Define.Bug.ActionPatternEnum).
    /// </summary>
    public int ActionPatternId { get; private set; }

    /// <summary>
    /// プロパティ：移動速度.
    /// </summary>
    public float MoveSpeed { get; private set; }

    /// <summary>
    /// プロパティ：環境音ID(-1で無し).
    /// </summary>
    public int SoundId { get; private set; }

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
    /// プロパティ：捕まえるのに必要な家具(-1で不要).
    /// </summary>
    public int FurnitureId { get; private set; }

    /// <summary>
    /// プロパティ：捕まえた時のアイテムID.
    /// </summary>
    public int ItemId { get; private set; }
}
