using System.Linq;
using UnityEngine;
using Xunit;

public class FarmTests : Host
{
    /// <summary>
    /// Left without its closing brace so each test can append more fields before closing it with
    /// "}". 50940 minutes is 849 hours, which is hour 9 of a day; the comments below call it summer
    /// 9:00.
    /// </summary>
    private const string SUMMER_MORNING = "{\"mTime\":{\"mTotalMinutes\":50940},\"mWeather\":0,\"mInventory\":{\"mItemIdInHand\":1000,\"mCapacity\":2}," +
        "\"mNpcs\":[{\"mId\":1,\"mPosition\":{\"x\":6,\"y\":0,\"z\":6}}]";

    private static BugController[] Bugs() { return All<BugController>(); }

    /// <summary>
    /// SingleOrDefault returns null when the id is absent and throws if two bugs share it, so each
    /// id is expected at most once.
    /// </summary>
    private static BugController Bug(int bug_id) { return Bugs().SingleOrDefault(b => b.BugModel.BugId == bug_id); }

    [Fact]
    public void Walking_up_with_the_net_shows_the_command_and_button_12_catches_the_bug()
    {
        Load("farm", SUMMER_MORNING + "}");
        Do("walk -4 -1");
        Wait(0.1f);
        // After one walk, and before any button press, the command text must already offer the
        // catch.
        Assert.Equal("捕まえる", Get<UnityEngine.UI.Text>("Command").text);

        Do("press 12");
        Wait(1.0f);
        var user = Main.Model.UserManager.Instance.User;
        // The net in hand is not kept in ItemIds; only the caught item 5101 is.
        Assert.Equal(new[] { 5101 }, user.Inventory.ItemIds);
        Assert.Equal(new[] { 103 }, Bugs().Select(b => b.BugModel.BugId));
        // The player must be back in Idle within a second, so the catch action does not hold the
        // player.
        Assert.True(Get<UnitController>("Player").IsPlaying(Define.Action.Id.Idle));

        // The caught point stays empty at 10:00, inside POP_INTERVAL, and its bug pops again at 11:00.
        Wait(5.0f);
        Assert.Equal(10, user.Time.Hour);
        Assert.DoesNotContain(Bugs(), b => b.BugModel.BugData.PointId == 1);
        Wait(6.0f);
        Assert.Contains(Bugs(), b => b.BugModel.BugData.PointId == 1);
    }

    [Fact]
    public void The_catch_is_refused_without_a_net_and_warned_with_a_full_inventory()
    {
        // Item 5 in hand instead of the net 1000: no command is offered and nothing is caught.
        Load("farm", SUMMER_MORNING.Replace("\"mItemIdInHand\":1000", "\"mItemIdInHand\":5") + "}");
        Do("walk -4 -1");
        Do("press 12");
        Assert.Equal("", Get<UnityEngine.UI.Text>("Command").text);
        Assert.Equal(2, Bugs().Length);

        // Capacity 1 already filled by item 9: the catch gives the full-inventory message and
        // leaves both bugs in place.
        Load("farm", SUMMER_MORNING.Replace("\"mCapacity\":2", "\"mCapacity\":1,\"mItemIds\":[9]") + "}");
        Do("walk -4 -1");
        Do("press 12");
        Wait(1.0f);
        Assert.Equal("荷物がいっぱいで持てない！", Get<UnityEngine.UI.Text>("Message").text);
        Assert.Equal(2, Bugs().Length);

        // A destroyed farm takes no more input.
        Load("farm", SUMMER_MORNING.Replace("\"mCapacity\":2", "\"mCapacity\":1,\"mItemIds\":[9]") + "}");
        Do("walk -4 -1");
        // Destroying the controller after the walk shows that the later press goes nowhere, even
        // with a full inventory that would otherwise give the message.
        Object.Destroy(Get<FarmContentsController>("Farm"));
        Wait(0.1f);
        Do("press 12");
        Assert.Equal("", Get<UnityEngine.UI.Text>("Message").text);
    }

    [Fact]
    public void PopBug_keeps_to_season_hour_weather_furniture_and_the_pop_interval()
    {
        Load("farm", SUMMER_MORNING + ",\"mFarm\":{\"mFurnitureIds\":[700]}}");
        var point = Get<BugPointController>("BugPoint2");
        var group = Get<BugGroupController>("BugGroup");
        string Pop(float minutes, Define.Weather.TypeEnum weather)
        {
            group.DestroyAllBugs();
            Wait(0.1f);
            // A hundred pops give every allowed bug a chance to appear, so a missing id means it
            // is excluded rather than unlucky.
            for (var i = 0; i < 100; ++i) point.PopBug(group, new TimeModel(minutes), weather);
            Wait(0.1f);
            return string.Join(",", Bugs().Select(b => b.BugModel.BugId).Distinct().OrderBy(id => id));
        }

        Assert.Equal("103,104", Pop(50940, Define.Weather.TypeEnum.Sunny));         // summer 9:00; 105 only in rain
        Assert.Equal("104", Pop(50940 + 4 * 60, Define.Weather.TypeEnum.Sunny));    // 13:00: 103 ends at 12
        Assert.Equal("104,105", Pop(9 * 60, Define.Weather.TypeEnum.Rainy));        // spring: 103 is a summer bug
        point = Get<BugPointController>("BugPoint1");
        Assert.Equal("101,102", Pop(50940, Define.Weather.TypeEnum.Sunny));
        // Of 100 draws at 70:30 about 70 should be 101; 60 to 80 leaves room for chance.
        Assert.InRange(Bugs().Count(b => b.BugModel.BugId == 101), 60, 80);         // bug_point_master weighs 101 70 to 102's 30
        World.SetField(point, "mId", 3);
        Assert.Equal("", Pop(50940, Define.Weather.TypeEnum.Sunny));                 // bug_point_master has no row for point 3

        // Catch time 50900 is 40 minutes before the 50940 load time, so point 2 starts empty.
        Load("farm", SUMMER_MORNING + ",\"mFarm\":{\"mBugPoints\":[{\"mId\":2,\"mCatchTime\":{\"mTotalMinutes\":50900}}]}}");
        Assert.Null(Bug(103));                                                       // caught 40 minutes ago
        Wait(6.0f);
        Assert.NotNull(Bug(103));                                                    // 10:00, 100 minutes after
        // Once the bug pops again, the stored catch record for point 2 is dropped.
        Assert.Null(Main.Model.UserManager.Instance.User.Farm.GetBugPoint(2));
    }

    [Fact]
    public void A_hopping_bug_hops_about_and_away_from_the_player()
    {
        Load("farm", SUMMER_MORNING + "}");
        var bug = Bug(101).transform;
        Wait(3.0f);
        // The bug must have left its start point (-4, 0, 0) within three seconds.
        Assert.NotEqual(new Vector3(-4, 0, 0), bug.position);

        // Stand 2.5 units short of the bug on z so the player is close enough to scare it.
        Do("walk " + bug.position.x + " " + (bug.position.z - 2.5f));
        var player = Get<Transform>("Player").position;
        var before = Vector3.Distance(bug.position, player);
        Wait(6.0f);
        Assert.True(Vector3.Distance(bug.position, player) > before + 1.5f);
        // Hopping stays on the ground: y is exactly 0 after the moves.
        Assert.Equal(0.0f, bug.position.y);
    }

    [Fact]
    public void A_hovering_bug_drifts_about_its_point_at_height_one()
    {
        // A fixed seed makes the drift path the same on every run, so the distinct-position count
        // is stable.
        Random.InitState(2);
        Load("farm", SUMMER_MORNING + "}");
        var bug = Bug(102).transform;
        var positions = Enumerable.Range(0, 10).Select(i => { Wait(0.5f); return bug.position; }).ToArray();

        Assert.All(positions, p => Assert.Equal(1.0f, p.y));
        Assert.True(positions.Distinct().Count() > 3);
        // Every sample stays within 6 units of the point at (-4, 1, 0).
        Assert.All(positions, p => Assert.True(Vector3.Distance(p, new Vector3(-4, 1, 0)) < 6.0f));
    }

    [Fact]
    public void A_tree_bug_stays_for_a_walker_and_flies_off_fades_and_goes_for_a_runner()
    {
        Load("farm", SUMMER_MORNING + "}");
        var bug = Bug(103);
        Do("walk 4 -2.5");
        Wait(1.0f);
        // Walking close leaves the tree bug exactly where it was.
        Assert.Equal(new Vector3(4, 0, 0), bug.transform.position);

        Do("run 4 -2.5");
        Wait(0.3f);
        Assert.True(bug.transform.position.y > 0.0f);
        Assert.True(bug.IsFadeOut);
        Assert.Contains("se_3001", Speaker.ToString());
        Wait(1.0f);
        Assert.Null(Bug(103));
    }

    [Fact]
    public void CheckAllBugs_fades_out_and_removes_the_bugs_past_their_hours_or_weather()
    {
        Load("farm", SUMMER_MORNING + "}");
        // Hour 12 is past the tree bug 103's hours, so it fades while 101 keeps going.
        Get<BugGroupController>("BugGroup").CheckAllBugs(12, Define.Weather.TypeEnum.Sunny);
        Assert.True(Bug(103).IsFadeOut);
        Assert.False(Bug(101).IsFadeOut);
        Wait(1.0f);
        Assert.Equal(new[] { 101 }, Bugs().Select(b => b.BugModel.BugId));

        // Rain at 10:00 keeps 101; only the one bug is left after the fade time.
        Get<BugGroupController>("BugGroup").CheckAllBugs(10, Define.Weather.TypeEnum.Rainy);
        Wait(1.0f);
        Assert.Single(Bugs());
    }

    [Fact]
    public void ApproachCollisionExecutor_calls_only_the_callbacks_it_was_given()
    {
        ApproachCollisionExecutor executor = null, empty = null;
        World.Load(() =>
        {
            executor = new GameObject("A").AddComponent<ApproachCollisionExecutor>();
            empty = new GameObject("B").AddComponent<ApproachCollisionExecutor>();
        });
        Transform approached = null;
        // Only the enter callback is given; the exit call with a null callback must be a no-op.
        executor.Initialize((tran, unit) => approached = tran, null);
        empty.Initialize(null, null);
        executor.OnEnterExecute(executor.transform, null);
        executor.OnExitExecute(null, null);
        World.Step(0.1f);

        Assert.Equal(executor.transform, approached);
        // Unity's == reports a destroyed object as null while Assert.Null checks the plain
        // reference, so == is used. The executor with callbacks survives the step; the one with
        // none is destroyed.
        Assert.True(executor != null);
        Assert.True(empty == null);
    }

    [Fact]
    public void CollisionBridger_bridges_the_npc_in_its_trigger_and_clears_the_player_when_it_leaves()
    {
        Load("farm", SUMMER_MORNING + "}");
        var bridger = Get<CollisionBridger>("Bridger");
        Assert.Equal((1, new Vector3(6, 0, 6)), (bridger.Id, bridger.LocalPosition));
        Assert.Same(Get<NpcController>("Npc").UnitController, bridger.UnitController);

        Do("walk 6 4");
        var detector = Get<CollisionDetector>("Player");
        Assert.Same(bridger, detector.CommandHolder);
        // A move that keeps the NPC inside the trigger keeps the bridge.
        Do("move Npc 6 5.5");
        Assert.Equal(1, bridger.Id);

        Do("move Npc 0 3 Walk");
        // Once the NPC leaves, Id falls back to -1 and both references are cleared.
        Assert.Equal(-1, bridger.Id);
        Assert.Null(bridger.UnitController);
        Assert.Null(detector.CommandHolder);
    }
}
