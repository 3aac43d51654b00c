/*
 * Reads CSV text assets from Resources/Master and turns each into a typed master table. Load
 * splits a file into header names and rows, and gives each row as a dictionary from column name to
 * raw string. TextMaster, BugMaster and BugPointMaster parse those dictionaries into their own
 * lookups. MasterManager builds each table the first time its property is read and keeps it after
 * that.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスタデータ管理(Resources/Master のCSVを読み込む).
/// </summary>
public class MasterManager : SingletonMonoBehaviour<MasterManager>
{
    /// <summary>
    /// マスタのパス.
    /// </summary>
    private static readonly string MASTER_PATH = "Master/";

    /// <summary>
    /// 文章マスタ.
    /// </summary>
    private TextMaster mTextMaster = null;

    /// <summary>
    /// 昆虫マスタ.
    /// </summary>
    private BugMaster mBugMaster = null;

    /// <summary>
    /// 昆虫の出現地点マスタ.
    /// </summary>
    private BugPointMaster mBugPointMaster = null;

    /// <summary>
    /// プロパティ：文章マスタ.
    /// </summary>
    public TextMaster TextMaster
    {
        // The ??= pattern loads the CSV only on the first read and returns the cached table on
        // every later read.
        get { return mTextMaster ?? (mTextMaster = new TextMaster(Load("text_master"))); }
    }

    /// <summary>
    /// プロパティ：昆虫マスタ.
    /// </summary>
    public BugMaster BugMaster
    {
        get { return mBugMaster ?? (mBugMaster = new BugMaster(Load("bug_master"))); }
    }

    /// <summary>
    /// プロパティ：昆虫の出現地点マスタ.
    /// </summary>
    public BugPointMaster BugPointMaster
    {
        get { return mBugPointMaster ?? (mBugPointMaster = new BugPointMaster(Load("bug_point_master"))); }
    }

    /// <summary>
    /// CSVを読み込んで、列名から値を引ける行の一覧にする.
    /// </summary>
    private static List<Dictionary<string, string>> Load(string name)
    {
        var rows  = new List<Dictionary<string, string>>();
        // Removing every carriage return first lets files with CRLF line ends split cleanly on the
        // newline alone.
        var lines = Resources.Load<TextAsset>(MASTER_PATH + name).text.Replace("\r", "").Split('\n');
        var columns = lines[0].Split(',');
        for (var i = 1; i < lines.Length; ++i)
        {
            // Skips blank lines, including the empty piece left after a trailing newline.
            if (string.IsNullOrEmpty(lines[i])) continue;

            var values = lines[i].Split(',');
            var row    = new Dictionary<string, string>();
            // The loop stops at the shorter of header and values, so a row with fewer fields than
            // the header simply lacks the trailing keys.
            for (var j = 0; j < columns.Length && j < values.Length; ++j)
            {
                // Values stay as strings here; each master parses the columns it needs.
                row[columns[j]] = values[j];
            }

            rows.Add(row);
        }

        return rows;
    }
}

/// <summary>
/// 文章マスタ.
/// </summary>
public class TextMaster
{
    /// <summary>
    /// ID の列名.
    /// </summary>
    public const string COLUMN_ID = "id";

    /// <summary>
    /// 文章の列名.
    /// </summary>
    public const string COLUMN_TEXT = "text";

    /// <summary>
    /// IDごとの文章.
    /// </summary>
    private readonly Dictionary<int, string> mTexts = new Dictionary<int, string>();

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public TextMaster(List<Dictionary<string, string>> rows)
    {
        foreach (var row in rows)
        {
            // A repeated id overwrites the earlier text, so the last row with that id wins.
            mTexts[int.Parse(row[COLUMN_ID])] = row[COLUMN_TEXT];
        }
    }

    /// <summary>
    /// 文章を取得(無ければ空文字).
    /// </summary>
    public string GetText(int id)
    {
        // string.Empty is passed to GetValue as the fallback for an id that has no row.
        return mTexts.GetValue(id, string.Empty);
    }
}

/// <summary>
/// 昆虫マスタ.
/// </summary>
public class BugMaster
{
    /// <summary>
    /// 昆虫ごとの行.
    /// </summary>
    private readonly List<BugMasterModel> mModels = new List<BugMasterModel>();

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugMaster(List<Dictionary<string, string>> rows)
    {
        foreach (var row in rows)
        {
            mModels.Add(new BugMasterModel(row));
        }
    }

    /// <summary>
    /// 昆虫のデータを取得.
    /// </summary>
    public BugMasterModel Get(int id)
    {
        // Returns the first model with this id, or the default value when none matches.
        return mModels.Find(x => x.Id == id);
    }

    /// <summary>
    /// ポイントIDに出る昆虫のIDを取得(無ければnull).
    /// </summary>
    public int[] GetBugPointIds(int point_id)
    {
        // Collects every bug whose PointId equals point_id, in file order.
        var models = mModels.FindAll(x => x.PointId == point_id);

        // An empty match gives null rather than a zero-length array; otherwise the ids keep the
        // list order.
        return models.Count == 0 ? null : models.ConvertAll(x => x.Id).ToArray();
    }
}

/// <summary>
/// 昆虫の出現地点マスタ.
/// </summary>
public class BugPointMaster
{
    /// <summary>
    /// 地点と昆虫ごとの行.
    /// </summary>
    private readonly List<BugPointMasterModel> mModels = new List<BugPointMasterModel>();

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public BugPointMaster(List<Dictionary<string, string>> rows)
    {
        foreach (var row in rows)
        {
            mModels.Add(new BugPointMasterModel(row));
        }
    }

    /// <summary>
    /// 地点と昆虫の行を取得.
    /// </summary>
    public BugPointMasterModel Get(int id, int bug_id)
    {
        // Only a row matching both the point id and the bug id is returned; the first such row
        // wins.
        return mModels.Find(x => x.Id == id && x.BugId == bug_id);
    }
}
