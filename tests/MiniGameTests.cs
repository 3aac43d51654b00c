/*
 * Tests for two minigames, a part-placing board and a timed target round, each starting from the
 * clean world that Host sets up. Every test loads a scene and drives it with the typed commands
 * "press", "click", "stick" and "release". It advances time in whole frames with Wait, then checks
 * positions, which objects exist, text fields, the animator state and the sound names written to
 * the captured console. The theory cases also pass a save file to Load and read back what the game
 * writes to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LithographyTests : Host
{
    private static LithographyPartController Part(int index) { return Get<LithographyPartController>("Part" + index); }

    private static Vector3 Finger() { return Program.Find("Finger").transform.position; }

    private static bool Shown(string name) { return Program.Find(name) != null; }

    /// <summary>
    /// Each button goes through Do, which fails the test if the command is refused; only after the
    /// last one does the half second pass, so moves and animations have settled before the caller
    /// asserts.
    /// </summary>
    private static void Press(params int[] buttons)
    {
        foreach (var button in buttons) Do("press " + button);
        Wait(0.5f);
    }

    [Fact]
    public void The_cursor_moves_to_the_nearest_part_ahead_and_skips_placed_parts()
    {
        Load("lithography");
        // Load has already stepped one frame, so the finger starts on Part0.
        Assert.Equal(Part(0).transform.position, Finger());
        Press(Define.MiniGameCommon.MOVE_LEFT);
        // Part0 is the first part, so moving left finds nothing ahead and the finger stays put.
        Assert.Equal(Part(0).transform.position, Finger());
        Press(Define.MiniGameCommon.MOVE_RIGHT);
        Assert.Equal(Part(1).transform.position, Finger());

        // These presses and the next one place Part1, so the move right from Part0 must jump over
        // it and land on Part2.
        Press(Define.MiniGameCommon.MOVE_LEFT, 7, Define.MiniGameCommon.MOVE_UP);
        Press(7);
        Press(Define.MiniGameCommon.MOVE_RIGHT);
        Assert.Equal(Part(2).transform.position, Finger());

        // A destroyed controller takes no more input.
        Object.Destroy(Get<LithographyContentsController>("Lithography"));
        // Object.Destroy takes effect only after the current frame, so a frame must pass before
        // the input is tried.
        Wait(0.1f);
        Press(Define.MiniGameCommon.MOVE_LEFT);
        Assert.Equal(Part(2).transform.position, Finger());
    }

    [Fact]
    public void A_part_is_placed_only_on_its_own_slot_with_the_right_turn()
    {
        Load("lithography");
        Press(Define.MiniGameCommon.MOVE_RIGHT, 7);
        Assert.True(Shown("icon_light_1"));
        Press(Define.MiniGameCommon.MOVE_UP, 7);
        // Part1 keeps the same position after each of the three attempts, which shows none of them
        // placed it.
        Assert.Equal(new Vector3(0, 0, -10), Part(1).transform.position);
        Assert.False(Shown("Picture1"));

        Press(7, 3, Define.MiniGameCommon.MOVE_UP);
        Press(Define.MiniGameCommon.MOVE_LEFT);
        Press(7);
        Assert.Equal(new Vector3(0, 0, -10), Part(1).transform.position);

        Press(7, 8);
        Assert.Equal(new Vector3(0, 0, -10), Part(1).transform.position);
        Assert.False(Shown("icon_light_1"));

        Press(7, 3, Define.MiniGameCommon.MOVE_UP);
        Press(7);
        Assert.False(Shown("Part1"));
        Assert.True(Shown("Picture1"));
        // After a successful placement the finger goes back to the first part still on the board.
        Assert.Equal(Part(0).transform.position, Finger());
        // PutCount counts placed parts; one placement gives 1.
        Assert.Equal(1, Get<LithographyContentsController>("Lithography").PutCount);
    }

    [Fact]
    public void A_click_picks_a_part_and_a_second_click_carries_it_to_a_slot()
    {
        Load("lithography");
        // The first click picks a part and the second carries it, and the half-second wait lets
        // the part reach the slot's position.
        Do("click 1160 440");
        Do("click 1160 640");
        Wait(0.5f);
        Assert.Equal(new Vector3(20, 2, 10), Part(2).transform.position);
        Press(7);
        Assert.True(Shown("Picture2"));
    }

    [Fact]
    public void Reset_brings_every_part_back_and_clears_the_board()
    {
        Load("lithography");
        Press(7, Define.MiniGameCommon.MOVE_UP);
        Press(7);
        Assert.True(Shown("Picture0") && !Shown("Part0"));
        Press(9);
        // Range(0, 3) gives 0, 1 and 2, so all three parts must be back and no picture left.
        Assert.True(Enumerable.Range(0, 3).All(i => Shown("Part" + i) && !Shown("Picture" + i)));
        Assert.Equal(new Vector3(-20, 0, -10), Part(0).transform.position);
        Assert.Equal(0, Get<LithographyContentsController>("Lithography").PutCount);
    }

    [Fact]
    public void Placing_the_last_part_shows_the_medal_and_then_input_does_nothing()
    {
        Load("lithography");
        Press(7, Define.MiniGameCommon.MOVE_UP);
        Press(7);
        Press(7, 3, Define.MiniGameCommon.MOVE_UP);
        Press(7);
        Press(7, Define.MiniGameCommon.MOVE_UP);
        Assert.False(Shown("Medal"));
        Press(7);
        Assert.True(Shown("Medal"));
        Assert.True(Get<Animator>("Finger").GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        // Host redirected the console into Speaker, so the sound name shows up there.
        Assert.Contains("se_2000500", Speaker.ToString());
        // Assert.Single also fails unless exactly one particle system exists.
        Assert.True(Assert.Single(All<ParticleSystem>()).isPlaying);

        Press(9);
        // The press after completion left the board as it was.
        Assert.True(Shown("Picture0") && !Shown("Part0"));
    }
}

public class ShootingTests : Host
{
    private static ShootingTargetController Target(int id) { return Get<ShootingTargetController>("Target" + id); }

    private static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

    private static bool IsPlaying(Define.Action.Id id) { return Get<UnitController>("Player").IsPlaying(id); }

    [Fact]
    public void A_round_counts_down_plays_its_time_and_ends_in_the_result_panel()
    {
        Load("shooting");
        Assert.Equal("3", Text("CountDown"));
        Wait(1.0f);
        Assert.Equal("2", Text("CountDown"));
        // The 1 s and 2.1 s waits add up to 3.1 s, enough to clear the countdown and start the 30
        // s timer.
        Wait(2.1f);
        Assert.Equal(("", "30"), (Text("CountDown"), Text("Timer")));
        Assert.Single(All<ShootingTargetController>(), t => t.IsUp);
        Wait(30.0f);
        Assert.Null(Program.Find("Result"));
        // The result panel appears only within two seconds after the 30 seconds of play, not right
        // at their end.
        Wait(2.0f);
        Assert.NotNull(Program.Find("Result"));
        Assert.Equal(Text("Score"), Text("ResultScore"));
    }

    [Fact]
    public void The_stick_snaps_to_four_targets_and_release_aims_at_the_centre()
    {
        // SnapAngle rounds the direction to the nearest multiple of the step: (0.9, 0.4) lies near
        // 24° and goes to 0°, while (0.5, 0.6) lies near 50° and goes to 90°.
        Assert.Equal(new Vector2(1, 0), ShootingBonusState.SnapAngle(new Vector2(0.9f, 0.4f), Mathf.PI / 2));
        Assert.Equal(new Vector2(0, 1), ShootingBonusState.SnapAngle(new Vector2(0.5f, 0.6f), Mathf.PI / 2));
        Load("shooting");
        Wait(3.1f);
        foreach (var (stick, target) in new[] { ("-32767 0", 0), ("0 32767", 1), ("0 -32767", 3), ("32767 -30000", 4) })
        {
            Do("stick " + stick);
            // Each stick position must leave exactly one cursor active, on the expected target.
            Assert.Equal(new[] { "Target" + target }, All<ShootingTargetController>().Where(t => t.transform.Find("Cursor").gameObject.activeSelf).Select(t => t.name));
        }
        Do("release");
        // After release the cursor goes back to Target2.
        Assert.True(Target(2).transform.Find("Cursor").gameObject.activeSelf);
    }

    [Fact]
    public void Fire_hits_an_up_target_and_is_refused_while_shooting_or_at_a_down_target()
    {
        Load("shooting");
        Wait(3.1f);
        Target(2).SetTargetPopUp(Define.Shooting.TargetEnum.Normal);
        Wait(0.3f);
        Do("press 12");
        Assert.Equal("10", Text("Score"));
        Assert.False(Target(2).IsUp);
        Assert.True(IsPlaying(Define.Action.Id.Shoot));

        Target(3).SetTargetPopUp(Define.Shooting.TargetEnum.Normal);
        Do("stick 0 -32767");
        // This press comes while the Shoot action from the first hit is still playing, so it is
        // refused and Target3 stays up.
        Do("press 12");
        Assert.True(Target(3).IsUp);
        Wait(0.5f);
        Do("release");
        Do("press 12");
        Assert.Equal("10", Text("Score"));
        // Splitting on the sound name gives one more piece than there are matches, so this checks
        // that only one hit sound was played.
        Assert.Equal(1, Speaker.ToString().Split("se_8010200").Length - 1);

        // A destroyed controller takes no more input.
        Target(2).SetTargetPopUp(Define.Shooting.TargetEnum.Normal);
        Object.Destroy(Get<ShootingContentsController>("Shooting"));
        Wait(0.5f);
        Do("press 12");
        Assert.Equal("10", Text("Score"));
    }

    [Fact]
    public void A_bonus_target_gives_five_seconds_with_every_target_up_then_the_round_goes_on()
    {
        Load("shooting");
        Wait(5.1f);
        Target(2).TargetDown();
        Wait(0.4f);
        Target(2).SetTargetPopUp(Define.Shooting.TargetEnum.Bonus);
        Wait(0.4f);
        var timer = Text("Timer");
        Do("press 12");
        // A hit on a Bonus target raises the score from 0 to 30.
        Assert.True(Target(2).TargetType == Define.Shooting.TargetEnum.Bonus && Text("Score") == "30");
        Assert.NotNull(Program.Find("BonusTime"));
        Wait(1.0f);
        // One second into the bonus, five BonusTime targets are up and the bonus timer reads 4.
        Assert.Equal(5, All<ShootingTargetController>().Count(t => t.IsUp && t.TargetType == Define.Shooting.TargetEnum.BonusTime));
        Assert.Equal("4", Text("Timer"));

        Wait(4.2f);
        Assert.Null(Program.Find("BonusTime"));
        Assert.Null(Program.Find("BonusImage"));
        // After the bonus the round timer is back within one second of its value before the bonus.
        Assert.InRange(int.Parse(Text("Timer")), int.Parse(timer) - 1, int.Parse(timer));
        Assert.DoesNotContain(All<ShootingTargetController>(), t => t.TargetType == Define.Shooting.TargetEnum.BonusTime && t.IsUp);
    }

    [Theory]
    [InlineData(false, 30, true, 30)]
    [InlineData(false, 0, false, 0)]
    [InlineData(true, 30, true, 0)]
    public void The_result_plays_joy_at_the_good_score_and_keeps_the_best_score_outside_practice(bool practice, int hits_score, bool joy, int best)
    {
        // The save is written before Load's frame step, so that first frame already sees the
        // practice flag.
        Load("shooting", "{\"mIsMiniGamePracticeMode\":" + practice.ToString().ToLower() + "}");
        Wait(3.1f);
        var ui = Object.FindObjectOfType<ShootingUIController>();
        ui.AddScore(hits_score);
        Wait(30.0f);
        Assert.True(IsPlaying(joy ? Define.Action.Id.Joy : Define.Action.Id.ShootEnd));
        Assert.DoesNotContain(All<ShootingTargetController>(), t => t.IsUp);
        Assert.Equal(best, Main.Model.UserManager.Instance.User.ShootingBestScore);
        // When the expected best is 0, the file must not contain the best-score entry at all.
        Assert.Equal(best != 0, System.IO.File.ReadAllText("user.json").Contains("\"mShootingBestScore\": " + best));
    }
}
