// The example host's scenes, built the way the Unity editor would have saved them: objects,
// components, serialized fields, the prefabs that the game loads through Resources, and the save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Main.Model;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Get picks the builder and records the scene name, which Run and ShowExtra then use to pick their
/// commands and extra lines.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Get, even for an unknown name; every command key is built from it.
    /// </summary>
    private static string sScene;
    /// <summary>
    /// Assigned only by BuildText, and only the text commands and the text line of ShowExtra read
    /// it.
    /// </summary>
    private static MessageWindow sWindow;

    public static Action Get(string scene)
    {
        sScene = scene;
        switch (scene)
        {
            case "farm": return BuildFarm;
            case "lithography": return BuildLithography;
            case "shooting": return BuildShooting;
            case "text": return BuildText;
        }
        return null;
    }

    /// <summary>Scene-specific commands.</summary>
    public static bool Run(string[] words, string text)
    {
        // The key joins scene and command, for example "farm walk", so a command from another
        // scene falls through to false.
        switch (sScene + " " + words[0])
        {
            case "farm walk":
            case "farm run":
                var player = Program.Find("Player");
                // The player is placed at (x, 0, z) from the second and third words.
                player.transform.position = new Vector3(float.Parse(words[1]), 0.0f, float.Parse(words[2]));
                // "walk" plays Walk and "run" plays Run, both with a transition time of 0.
                player.GetComponent<UnitController>().PlayAction(words[0] == "walk" ? Define.Action.Id.Walk : Define.Action.Id.Run, 0.0f);
                Program.Step(1);
                return true;
            case "farm move":
                var target = Program.Find(words[1]);
                // Only x and z are replaced; the object keeps its height.
                target.transform.position = new Vector3(float.Parse(words[2]), target.transform.position.y, float.Parse(words[3]));
                // A fifth word is read as a Define.Action.Id name, matched exactly by Enum.Parse,
                // and played at once.
                if (words.Length > 4) target.GetComponent<UnitController>().PlayAction(Enum.Parse<Define.Action.Id>(words[4]), 0.0f);
                Program.Step(1);
                return true;
            case "farm signal":
                var model = Program.Find("PlayerModel");
                // The signal name is matched without regard to case, so "effect" selects Effect.
                var type = Enum.GetNames(typeof(Define.Signal.AnimatorSignalTypeEnum)).FirstOrDefault(n => n.Equals(words[1], StringComparison.OrdinalIgnoreCase));
                // An unknown signal name returns false, and the host prints "unknown command".
                if (type == null) return false;
                // The receiver gets the model's current layer-0 state, layer 0, the signal, the
                // integer from the third word and a zero vector.
                model.GetComponent<IAnimatorSignalReceiver>().ReceiveSignal(model.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0), 0,
                    Enum.Parse<Define.Signal.AnimatorSignalTypeEnum>(type), int.Parse(words[2]), Vector3.zero);
                Program.Step(1);
                return true;
            case "text say":
                // The first four characters ("say ") are dropped and a typed \n becomes a real
                // newline: "say ab\ncd" shows two lines, "ab" and "cd". Math.Min keeps a bare
                // "say" from running past the end.
                sWindow.Say(text.Substring(Math.Min(4, text.Length)).Replace("\\n", "\n"));
                Program.Step(1);
                return true;
        }
        return false;
    }

    public static void ShowExtra()
    {
        var user = UserManager.Instance.User;
        if (sScene == "farm")
        {
            Console.WriteLine("time: season " + user.Time.Season + " hour " + user.Time.Hour + ", weather " + user.Weather + ", inventory [" + string.Join(", ", user.Inventory.ItemIds) + "]");
            // A null CommandHolder prints "nothing".
            var holder = UnityEngine.Object.FindObjectOfType<CollisionDetector>().CommandHolder;
            Console.WriteLine("in reach: " + (holder == null ? "nothing" : holder.Type + " " + holder.Id));
        }
        if (sScene == "shooting")
        {
            // Lists only the targets whose IsUp is true, each with its name and target type.
            var up = UnityEngine.Object.FindObjectsOfType<ShootingTargetController>().Where(t => t.IsUp).Select(t => t.name + " " + t.TargetType);
            Console.WriteLine("targets up: [" + string.Join(", ", up) + "], best score: " + user.ShootingBestScore);
        }
        // The current page has its newlines escaped, the same way Show does for texts.
        if (sScene == "text") Console.WriteLine("page: \"" + sWindow.Page.Replace("\n", "\\n") + "\"");
    }

    // ---------------------------------------------------------------- helpers

    private static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        // With worldPositionStays set to false, the localPosition set on the next line is taken
        // relative to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        // Fields come in name/value pairs: Add<BugPointController>(go, "mId", 1) sets mId to 1
        // through World.SetField.
        for (var i = 0; i < fields.Length; i += 2) World.SetField(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    private static SphereCollider Sphere(GameObject go, float radius, bool is_trigger)
    {
        var collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = is_trigger;
        return collider;
    }

    private static Animator Model(GameObject go, params (string, float)[] states)
    {
        // The model gets a renderer with a single material named "mat_" plus the object's name.
        go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "mat_" + go.name } };
        var animator = go.AddComponent<Animator>();
        // Each (state, length) pair adds one animator state with that length.
        foreach (var (state, length) in states) animator.AddState(state, length);
        return animator;
    }

    private static Text Label(string name, Transform parent, Vector3 position, int font_size = 20)
    {
        // Each label gets its own child object under the parent, at the given local position.
        var label = Make(name, parent, position).AddComponent<Text>();
        label.fontSize = font_size;
        return label;
    }

    /// <summary>
    /// Once registered, the object is what Resources returns for that path.
    /// </summary>
    private static void Prefab(string path, GameObject go) { Resources.Register(path, go); }

    private static void Effect()
    {
        var effect = Make("Effect");
        effect.AddComponent<ParticleSystem>();
        // This is the path that EffectFactory.Create builds for effect id 100010000.
        Prefab("Prefabs/Effects/eff_100010000", effect);
    }

    /// <summary>
    /// Writes the save that the game reads at load, so builders call this before anything else.
    /// </summary>
    private static void Save(string json) { File.WriteAllText(Path.Combine(Application.persistentDataPath, "user.json"), json); }

    // ---------------------------------------------------------------- farm

    private static void BuildFarm()
    {
        // The farm save holds time and weather values, an inventory with item 1000
        // (Define.Item.BUG_NET_ID) in hand, capacity 1 and no items, and NPC 1 at (6, 0, 6).
        Save("{\"mTime\":{\"mTotalMinutes\":50940},\"mWeather\":0," +
             "\"mInventory\":{\"mItemIdInHand\":1000,\"mCapacity\":1,\"mItemIds\":[]}," +
             "\"mNpcs\":[{\"mId\":1,\"mPosition\":{\"x\":6,\"y\":0,\"z\":6}}]}");
        // The walkable area is the square from -10 to 10 in both x and z.
        NavMesh.SetWalkableArea(new Vector3(-10, 0, -10), new Vector3(10, 0, 10));
        Effect();

        var bug = Make("Bug");
        bug.AddComponent<NavMeshAgent>();
        bug.AddComponent<AudioSource>();
        // The bug's own sphere is solid; the Approach child carries a trigger sphere of radius 3.
        Sphere(bug, 1.0f, false);
        var approach = Make("Approach", bug.transform);
        Sphere(approach, 3.0f, true);
        // BugController's fields point at components added on the same object, plus the approach
        // executor on its child.
        Add<BugController>(bug,
            "mAgentController", bug.AddComponent<NavMeshAgentController>(),
            "mApproachCollisionExecutor", approach.AddComponent<ApproachCollisionExecutor>(),
            "mEnvironmentSoundController", bug.AddComponent<EnvironmentSoundController>());
        Make("Glow", bug.transform).AddComponent<BugEffectLocator>();
        Prefab("Prefabs/Farm/pre_farm_bug", bug);
        // Model prefabs go to paths such as "Prefabs/Units/Bug/pre_bug_101", one for each of the
        // five ids.
        foreach (var id in new[] { 101, 102, 103, 104, 105 })
        {
            var model = Make("BugModel" + id);
            Model(model, ("Idle", 1.0f), ("Walk", 1.0f));
            Prefab("Prefabs/Units/Bug/pre_bug_" + id, model);
        }

        var ui = Make("FarmUI");
        Add<FarmUIController>(ui, "mCommandText", Label("Command", ui.transform, new Vector3(0, -300)), "mMessageText", Label("Message", ui.transform, new Vector3(0, -340)));
        Prefab("Prefabs/UI/FarmUI", ui);

        var points = new[] { Make("BugPoint1", null, new Vector3(-4, 0, 0)), Make("BugPoint2", null, new Vector3(4, 0, 0)) };
        // The two bug points sit at x = -4 and x = 4, with both mId and mPointId set to 1 and 2.
        for (var i = 0; i < points.Length; ++i) Add<BugPointController>(points[i], "mId", i + 1, "mPointId", i + 1);
        var group = Add<BugGroupController>(Make("BugGroup"));

        var player = Make("Player", null, new Vector3(0, 0, -8));
        var player_unit = player.AddComponent<UnitController>();
        // The player's sphere is a trigger, and its CollisionDetector is read by ShowExtra as "in
        // reach".
        Sphere(player, 1.0f, true);
        var detector = player.AddComponent<CollisionDetector>();
        var player_model = Make("PlayerModel", player.transform);
        Model(player_model, ("Idle", 1.0f), ("Walk", 1.0f), ("Run", 1.0f), ("None", 0.5f)).SetDefaultState("Idle");
        player_model.AddComponent<SignalHandleableAnimator>();

        // The NPC starts at (6, 0, 6), the same position the save gives NPC 1.
        var npc = Make("Npc", null, new Vector3(6, 0, 6));
        npc.AddComponent<NavMeshAgent>();
        npc.AddComponent<NavMeshAgentController>();
        npc.AddComponent<UnitController>();
        Add<NpcController>(npc, "mId", 1);
        Sphere(npc, 0.5f, false);
        Model(Make("NpcModel", npc.transform), ("Idle", 1.0f), ("Walk", 1.0f)).SetDefaultState("Idle");
        // The bridger sits on the NPC's spot with a trigger sphere of radius 2.
        var bridger = Make("Bridger", null, new Vector3(6, 0, 6));
        bridger.AddComponent<CollisionBridger>();
        Sphere(bridger, 2.0f, true);

        Add<FarmContentsController>(Make("Farm"),
            "mBugPointControllers", points.Select(p => p.GetComponent<BugPointController>()).ToArray(),
            "mBugGroupController", group, "mCollisionDetector", detector, "mPlayerUnitController", player_unit);
    }

    // ---------------------------------------------------------------- lithography

    private static void BuildLithography()
    {
        Effect();
        var camera = Make("MainCamera", null, new Vector3(0, 30, 0));
        // Rotating 90 degrees about x makes the camera, 30 units up, look straight down; its
        // orthographic size is 54.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Add<Camera>(camera, "mOrthographicSize", 54.0f);

        for (var i = 0; i < 3; ++i)
        {
            var model = Make("PartModel" + i);
            Model(model);
            Make("icon_light_" + i, model.transform);
            // ToString("00") turns i × 10 into "00", "10" and "20", so the paths end in
            // pre_mgitem_3000, 3010 and 3020.
            Prefab("Prefabs/Mgitem/pre_mgitem_30" + (i * 10).ToString("00"), model);
        }

        var ui = Make("LithographyUI");
        var finger = Make("Finger", ui.transform);
        var medal = Make("Medal", ui.transform, new Vector3(0, 5, 0));
        medal.AddComponent<MiniGameEffectLocator>();
        Add<LithographyUIController>(ui, "mFinger", finger.transform, "mFingerAnimator", Model(finger, ("Idle", 1.0f), ("Blink", 0.5f)),
            "mMedal", medal, "mMedalAnimator", Model(medal, ("Completion", 2.0f)));
        Prefab("Prefabs/UI/LithographyUI", ui);

        var group = Make("Parts");
        var parts = new LithographyPartController[3];
        for (var i = 0; i < 3; ++i)
        {
            // The parts stand at x = -20, 0 and 20 with z = -10; only part 1 starts rotated 90
            // degrees about y.
            var part = Make("Part" + i, group.transform, new Vector3(-20 + 20 * i, 0, -10));
            Sphere(part, 3.0f, false);
            parts[i] = Add<LithographyPartController>(part, "mDefaultRotationY", i == 1 ? 90.0f : 0.0f);
        }
        Add<LithographyPartGroupController>(group, "mPartControllers", parts);

        var board = Make("Board");
        var slots = new List<Transform>();
        var pictures = new List<GameObject>();
        for (var i = 0; i < 3; ++i)
        {
            // Each slot lies at z = 10, level with one part, and holds a Picture child that goes
            // into mPartObjectList.
            var slot = Make("Slot" + i, board.transform, new Vector3(-20 + 20 * i, 0, 10));
            Sphere(slot, 3.0f, false);
            slots.Add(slot.transform);
            pictures.Add(Make("Picture" + i, slot.transform));
        }
        var bg = Add<LithographyBGController>(board, "mPartObjectList", pictures, "mPartLocatorList", slots);

        Make("Scene").AddComponent<LithographySceneController>();
        Add<LithographyContentsController>(Make("Lithography"), "mPartGroupController", group.GetComponent<LithographyPartGroupController>(), "mBGController", bg);
    }

    // ---------------------------------------------------------------- shooting

    private static void BuildShooting()
    {
        // The shooting save starts outside practice mode with a best score of 0.
        Save("{\"mIsMiniGamePracticeMode\":false,\"mShootingBestScore\":0}");

        var ui = Make("ShootingUI");
        var result = Make("Result", ui.transform);
        Add<ShootingUIController>(ui,
            "mCountDownText", Label("CountDown", ui.transform, new Vector3(0, 100), 80),
            "mScoreText", Label("Score", ui.transform, new Vector3(-800, 500)),
            "mTimerText", Label("Timer", ui.transform, new Vector3(800, 500)),
            "mBonusObject", Make("BonusTime", ui.transform, new Vector3(0, 400)),
            "mBonusImage", Make("BonusImage", ui.transform),
            "mResultObject", result,
            "mResultScoreText", Label("ResultScore", result.transform, Vector3.zero, 60));
        Prefab("Prefabs/UI/ShootingUI", ui);

        var targets = new ShootingTargetController[5];
        // The index follows the target ids in Define.Shooting: 0 is left front at (-4, 0, 2), 1
        // left back at (-2, 0, 8), 2 the center, 3 right front and 4 right back.
        var spots = new[] { new Vector3(-4, 0, 2), new Vector3(-2, 0, 8), new Vector3(0, 0, 5), new Vector3(2, 0, 2), new Vector3(4, 0, 8) };
        for (var i = 0; i < 5; ++i)
        {
            var target = Make("Target" + i, null, spots[i]);
            var board = Make("Board", target.transform);
            // Each target's board animator has Up and Down states of 0.3 seconds, and the cursor
            // floats 2 units above the target.
            targets[i] = Add<ShootingTargetController>(target, "mTargetAnimator", Model(board, ("Up", 0.3f), ("Down", 0.3f)), "mCursorObject", Make("Cursor", target.transform, new Vector3(0, 2, 0)));
        }

        var player = Make("Player", null, new Vector3(0, 0, -3));
        var unit = player.AddComponent<UnitController>();
        Model(Make("PlayerModel", player.transform), ("Idle", 1.0f), ("ShootStart", 0.3f), ("ShootIdle", 1.0f), ("Shoot", 0.5f), ("ShootEnd", 0.3f), ("Joy", 1.5f));
        var player_controller = Add<ShootingPlayerController>(player, "mUnitController", unit);

        var camera = Make("Camera");
        camera.AddComponent<Camera>();
        var camera_controller = camera.AddComponent<TreasureCameraController>();
        var rendering = Make("Rendering");
        Make("BG").AddComponent<ShootingBGController>();
        var map = Make("Map", rendering.transform);
        var center = Make("CameraCenter", null, new Vector3(0, 0, 5));

        // mGoodScore is 30; the camera, the rendering controllers, the map and the camera center
        // are all handed to the contents controller.
        Add<ShootingContentsController>(Make("Shooting"),
            "mShootingTargetControllers", targets, "mCameraController", camera_controller,
            "mSetupRenderingController", rendering.AddComponent<SetupRenderingController>(),
            "mOutlinePostEffectController", rendering.AddComponent<OutlinePostEffectController>(),
            "mTopPostEffectController", rendering.AddComponent<TopPostEffectController>(),
            "mColorToneController", rendering.AddComponent<ColorToneController>(),
            "mShadowPropertyController", rendering.AddComponent<ShadowPropertyController>(),
            "mMapObject", map, "mCameraCenterObject", center, "mPlayerController", player_controller, "mGoodScore", 30);
    }

    // ---------------------------------------------------------------- text

    private static void BuildText()
    {
        // The Ruby prefab is a bare Text.
        var ruby = Make("Ruby");
        ruby.AddComponent<Text>();
        Prefab("Prefabs/UI/Ruby", ruby);

        var window = Make("MessageWindow");
        var text = window.AddComponent<Text>();
        text.fontSize = 20;
        // The generator uses the Ruby prefab as its text base, with font size 10 against the
        // window's 20 and a line space of 1.
        var generator = Add<RubyTextGenerator>(window, "mObjectTextBase", ruby, "mFontSize", 10, "mLineSpace", 1.0f);
        // Storing the window here is what lets "say" and the page line of ShowExtra work.
        sWindow = Add<MessageWindow>(window, "mText", text, "mRubyTextGenerator", generator);
    }
}
