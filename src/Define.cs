using UnityEngine;

/// <summary>
/// 定義.
/// </summary>
public static class Define
{
    /// <summary>
    /// テキストID.
    /// </summary>
    public static class Text
    {
        /// <summary>
        /// 挙動ボタンの文章.
        /// </summary>
        public static class Command
        {
            /// <summary>
            /// 捕まえる.
            /// </summary>
            public const int ID_5042_0000 = 50420000;
        }

        /// <summary>
        /// ナレーションの文章.
        /// </summary>
        public static class Narration
        {
            /// <summary>
            /// 荷物がいっぱいで持てない！
            /// </summary>
            public const int ID_6000_0000 = 60000000;
        }
    }

    /// <summary>
    /// アクション.
    /// </summary>
    public static class Action
    {
        /// <summary>
        /// アクションID(アニメーターのステート名).
        /// </summary>
        public enum Id
        {
            None,
            Idle,
            Walk,
            Run,
            RideRun,
            ShootStart,
            ShootIdle,
            Shoot,
            ShootEnd,
            Joy,
        }

        /// <summary>
        /// アクションの遷移時間.
        /// </summary>
        public const float TRANSITION_DURATION = 0.2f;
    }

    /// <summary>
    /// アイテム.
    /// </summary>
    public static class Item
    {
        /// <summary>
        /// 虫取り網.
        /// </summary>
        public const int BUG_NET_ID = 1000;

        /// <summary>
        /// 昆虫取りアイテムか.
        /// </summary>
        public static bool IsBugCatchingItems(int item_id)
        {
            return item_id == BUG_NET_ID;
        }
    }

    /// <summary>
    /// シーン.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// 牧場.
        /// </summary>
        public static class Farm
        {
            /// <summary>
            /// 牧場の状態.
            /// </summary>
            public enum StateEnum
            {
                Normal,
                BugCatching,
            }

            /// <summary>
            /// 1秒で進むゲーム内の分.
            /// </summary>
            public const float MINUTES_PER_SECOND = 10.0f;
        }
    }

    /// <summary>
    /// オブジェクト.
    /// </summary>
    public static class Object
    {
        /// <summary>
        /// オブジェクトの種類.
        /// </summary>
        public enum TypeEnum
        {
            Animal,
            Npc,
        }
    }

    /// <summary>
    /// 季節.
    /// </summary>
    public static class Season
    {
        /// <summary>
        /// 季節の種類.
        /// </summary>
        public enum TypeEnum
        {
            Spring,
            Summer,
            Autumn,
            Winter,
        }

        /// <summary>
        /// 1季節の日数.
        /// </summary>
        public const int DAYS = 30;
    }

    /// <summary>
    /// 昆虫.
    /// </summary>
    public static class Bug
    {
        /// <summary>
        /// 行動パターン.
        /// </summary>
        public enum ActionPatternEnum
        {
            Hopping,
            HoveringMove,
            StickTree,
        }

        /// <summary>
        /// 捕まえた場所に再び湧くまでの間隔(分).
        /// </summary>
        public const int POP_INTERVAL = 60;

        /// <summary>
        /// 行動パターンの生成.
        /// </summary>
        public static BugActionPattern GetActionPatternController(ActionPatternEnum pattern, float speed, Transform tran, IUnitController unit, INavMeshAgentController nav)
        {
            switch (pattern)
            {
                case ActionPatternEnum.Hopping:      return new HoppingActionPattern(speed, tran, unit, nav);
                case ActionPatternEnum.HoveringMove: return new HoveringMoveActionPattern(speed, tran, unit, nav);
                case ActionPatternEnum.StickTree:    return new StickTreeActionPattern(speed, tran, unit, nav);
            }

            return null;
        }
    }

    /// <summary>
    /// 天気.
    /// </summary>
    public static class Weather
    {
        /// <summary>
        /// 天気の種類.
        /// </summary>
        public enum TypeEnum
        {
            Sunny,
            Cloudy,
            Rainy,
            Shower,
        }
    }

    /// <summary>
    /// リトグラフィ.
    /// </summary>
    public static class Lithography
    {
        /// <summary>
        /// 状態.
        /// </summary>
        public enum StateEnum
        {
            Normal,
            Select,
            CompletionEvent,
        }

        /// <summary>
        /// 選択時のパーツの大きさ.
        /// </summary>
        public static readonly Vector3 SNAP_SCALE = new Vector3(1.2f, 1.2f, 1.2f);

        /// <summary>
        /// 通常時のパーツの大きさ.
        /// </summary>
        public static readonly Vector3 IDLE_SCALE = Vector3.one;

        /// <summary>
        /// 選択時に持ち上げる量.
        /// </summary>
        public static readonly Vector3 SNAP_OFFSET = new Vector3(0.0f, 2.0f, 0.0f);
    }

    /// <summary>
    /// ミニゲーム共通.
    /// </summary>
    public static class MiniGameCommon
    {
        /// <summary>
        /// 上移動ボタン.
        /// </summary>
        public const int MOVE_UP = 13;

        /// <summary>
        /// 下移動ボタン.
        /// </summary>
        public const int MOVE_DOWN = 14;

        /// <summary>
        /// 左移動ボタン.
        /// </summary>
        public const int MOVE_LEFT = 15;

        /// <summary>
        /// 右移動ボタン.
        /// </summary>
        public const int MOVE_RIGHT = 16;
    }

    /// <summary>
    /// サウンド.
    /// </summary>
    public static class Sound
    {
        /// <summary>
        /// SE.
        /// </summary>
        public enum SEEnum
        {
            ID_1000100 = 1000100,
            ID_1001000 = 1001000,
            ID_1001600 = 1001600,
            ID_2000000 = 2000000,
            ID_2000400 = 2000400,
            ID_2000500 = 2000500,
        }
    }

    /// <summary>
    /// シューティング.
    /// </summary>
    public static class Shooting
    {
        /// <summary>
        /// 状態.
        /// </summary>
        public enum StateEnum
        {
            CountDown,
            Play,
            Bonus,
            Result,
            ResultUI,
        }

        /// <summary>
        /// 的の種類.
        /// </summary>
        public enum TargetEnum
        {
            Normal,
            Bonus,
            BonusTime,
        }

        /// <summary>
        /// ボーナスタイムの秒数.
        /// </summary>
        public const float BONUS_TIME = 5.0f;

        /// <summary>
        /// 左手前の的.
        /// </summary>
        public const int LEFTFRONT_TARGET_ID = 0;

        /// <summary>
        /// 左奥の的.
        /// </summary>
        public const int LEFTBACK_TARGET_ID = 1;

        /// <summary>
        /// 中央の的.
        /// </summary>
        public const int CENTER_TARGET_ID = 2;

        /// <summary>
        /// 右手前の的.
        /// </summary>
        public const int RIGHTFRONT_TARGET_ID = 3;

        /// <summary>
        /// 右奥の的.
        /// </summary>
        public const int RIGHTBACK_TARGET_ID = 4;
    }

    /// <summary>
    /// UI.
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// UIの種類(Prefab名).
        /// </summary>
        public enum TypeEnum
        {
            FarmUI,
            LithographyUI,
            ShootingUI,
        }
    }

    /// <summary>
    /// シグナル.
    /// </summary>
    public static class Signal
    {
        /// <summary>
        /// アニメーターのシグナルの種類.
        /// </summary>
        public enum AnimatorSignalTypeEnum
        {
            Effect,
            Sound,
            Command,
            FootStep,
            Voice,
        }
    }
}
