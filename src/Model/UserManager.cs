/*
 * Loads the user save lazily on the first read of User: from user.json under the persistent data
 * path when that file exists, otherwise a fresh UserModel. Save writes that same in-memory object
 * back as indented JSON. Option is a shortcut into the loaded data, so reading it also triggers
 * the load.
 */
using System.IO;
using UnityEngine;

namespace Main.Model
{
    /// <summary>
    /// ユーザーデータ管理(persistentDataPath のJSONから読み込む、無ければ新規).
    /// </summary>
    public class UserManager : SingletonMonoBehaviour<UserManager>
    {
        /// <summary>
        /// セーブファイル名.
        /// </summary>
        private static readonly string SAVE_FILE_NAME = "user.json";

        /// <summary>
        /// ユーザーデータ.
        /// </summary>
        private UserModel mUser = null;

        /// <summary>
        /// プロパティ：ユーザーデータ.
        /// </summary>
        public UserModel User
        {
            get
            {
                if (mUser == null)
                {
                    var path = Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME);
                    mUser = File.Exists(path) ? JsonUtility.FromJson<UserModel>(File.ReadAllText(path)) : new UserModel();
                }

                return mUser;
            }
        }

        /// <summary>
        /// プロパティ：オプション.
        /// </summary>
        public OptionModel Option
        {
            get { return this.User.Option; }
        }

        /// <summary>
        /// 保存.
        /// </summary>
        public void Save()
        {
            // Save reads through User, so calling it before any read first loads or creates the
            // data and then writes it. The file is overwritten whole.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME), JsonUtility.ToJson(this.User, true));
        }
    }
}
