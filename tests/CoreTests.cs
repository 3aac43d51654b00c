using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreTests : Host
{
    [Fact]
    public void Typewriter_pages_by_characters_types_over_time_and_keeps_ruby_indexes()
    {
        var typewriter = new Typewriter();
        string typed = null;
        typewriter.SetText("今日は[漢字:かんじ]の勉強です", 4, 1, text => typed = text);

        var ruby = Assert.Single(typewriter.ArrayRubyData);
        Assert.Equal((3, 4, "かんじ"), (ruby.mFirstIndex, ruby.mLastIndex, ruby.mText));
        Assert.Equal("今日は漢\n", typewriter.GetTextInCurrentPage());

        World.Step(0.06f);
        typewriter.Update();
        Assert.Equal("今日", typed);
        Wait(0.2f);
        typewriter.Update();
        Assert.True(typewriter.IsCompletedInCurrentPage());
        Assert.False(typewriter.IsCompleted());

        typewriter.ToNextPage();
        typewriter.TypeAtOnce();
        Assert.Equal("字の勉強\n", typed);
        typewriter.ToNextPage();
        Assert.Equal("です", typewriter.GetTextInCurrentPage());
    }

    [Fact]
    public void Typewriter_wraps_whole_words_in_an_efigs_language()
    {
        Save("{\"mOption\":{\"mLanguage\":1}}");
        var typewriter = new Typewriter();
        typewriter.SetText("the quick brown fox jumps", 10, 2, null);

        Assert.Equal("the quick\nbrown fox\n", typewriter.GetTextInCurrentPage());
        typewriter.ToNextPage();
        Assert.Equal("jumps", typewriter.GetTextInCurrentPage());
    }

    [Fact]
    public void Ruby_stays_hidden_until_its_characters_are_typed_then_sits_over_them()
    {
        Load("text");
        Do("say 今日は[漢字:かんじ]です");
        Wait(0.1f);
        var ruby = Get<Transform>("MessageWindow").GetChild(0).gameObject;
        Assert.False(ruby.activeSelf);

        Wait(1.0f);
        Assert.True(ruby.activeSelf);
        Assert.Equal("かんじ", ruby.GetComponent<UnityEngine.UI.Text>().text);
        // Characters 3 and 4 of font size 20 have centres at x 70 and 90; a line space of 1 lifts it by 20.
        Assert.Equal(new Vector3(80, 10, 0), ruby.transform.localPosition);

        // Submit on the last page leaves the finished text and its ruby; an empty text clears both.
        Do("press 7");
        Assert.True(ruby.activeSelf);
        Do("say");
        Assert.Equal("", Get<UnityEngine.UI.Text>("MessageWindow").text);
        Do("say 次");
        Wait(0.1f);
        Assert.Equal("次", Get<UnityEngine.UI.Text>("MessageWindow").text);

        // A colon before the tag is text; the tag's own colon splits base and ruby.
        Do("say 時刻:[明日:あした]");
        Wait(1.0f);
        ruby = Get<Transform>("MessageWindow").GetChild(0).gameObject;
        Assert.Equal(("時刻:明日", "あした"), (Get<UnityEngine.UI.Text>("MessageWindow").text, ruby.GetComponent<UnityEngine.UI.Text>().text));
        Assert.Equal(new Vector3(80, 10, 0), ruby.transform.localPosition);
    }

    [Fact]
    public void Signals_of_each_type_are_dispatched_overridden_and_suspended()
    {
        SignalHandleableAnimator receiver = null;
        World.Load(() =>
        {
            var effect = new GameObject("Effect");
            effect.AddComponent<ParticleSystem>();
            Resources.Register("Prefabs/Effects/eff_7", effect);
            var go = new GameObject("Model");
            go.transform.position = new Vector3(1, 0, 1);
            go.AddComponent<Animator>().SetDefaultState("Walk");
            receiver = go.AddComponent<SignalHandleableAnimator>();
            var type = typeof(SignalHandleableAnimator).GetNestedType("OverrideSignalSetting", BindingFlags.NonPublic);
            var settings = Array.CreateInstance(type, 2);
            settings.SetValue(Setting(type, Define.Signal.AnimatorSignalTypeEnum.Sound, 5, "", 6), 0);
            settings.SetValue(Setting(type, Define.Signal.AnimatorSignalTypeEnum.Sound, 8, "Normal.Run", 9), 1);
            World.SetField(receiver, "mOverrideSignalSettings", settings);
        });
        var state = receiver.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        void Send(Define.Signal.AnimatorSignalTypeEnum type, int key) { receiver.ReceiveSignal(state, 0, type, key, new Vector3(0, 2, 1)); }

        Send(Define.Signal.AnimatorSignalTypeEnum.Sound, 5);
        Send(Define.Signal.AnimatorSignalTypeEnum.Sound, 8);
        Send(Define.Signal.AnimatorSignalTypeEnum.Voice, 3);
        var commands = 0;
        receiver.CommandCallback += () => ++commands;
        Send(Define.Signal.AnimatorSignalTypeEnum.Command, 0);
        receiver.RegisterGetFootStepSoundIdMethod(key => key + 1);
        receiver.RegisterGetFootStepEffectIdMethod(key => -1);
        Send(Define.Signal.AnimatorSignalTypeEnum.FootStep, 40);
        Send(Define.Signal.AnimatorSignalTypeEnum.Effect, 7);
        receiver.SuspendSignal(Define.Signal.AnimatorSignalTypeEnum.Sound);
        Send(Define.Signal.AnimatorSignalTypeEnum.Sound, 11);
        receiver.ResumeSignal(Define.Signal.AnimatorSignalTypeEnum.Sound);
        Send(Define.Signal.AnimatorSignalTypeEnum.Sound, 12);

        Assert.Equal("se_6|se_8|vo_3|se_41|se_12", string.Join("|", Speaker.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Replace("[sound] ", "").Trim())));
        Assert.Equal(1, commands);
        var effect_controller = Assert.Single(All<EffectController>());
        Assert.Equal(new Vector3(1, 2, 2), effect_controller.transform.position);
        Assert.True(effect_controller.GetComponent<ParticleSystem>().isPlaying);
    }

    private static object Setting(Type type, Define.Signal.AnimatorSignalTypeEnum signal, int key, string state, int new_key)
    {
        var setting = Activator.CreateInstance(type);
        type.GetField("SignalType").SetValue(setting, signal);
        type.GetField("Key").SetValue(setting, key);
        type.GetField("StateName").SetValue(setting, state);
        type.GetField("NewKey").SetValue(setting, new_key);
        return setting;
    }

    [Fact]
    public void StateMachine_ends_the_old_state_before_beginning_the_new_one()
    {
        var log = new List<string>();
        var machine = new StateMachine<int>();
        machine.Register(1, () => log.Add("1 begin"), () => log.Add("1 update"), () => log.Add("1 end " + machine.CurrentState));
        machine.Register(1, () => log.Add("ignored"));
        machine.Register(2, () => log.Add("2 begin"));
        machine.ChangeState(1);
        machine.Update();
        machine.ChangeState(2);
        machine.Update();
        machine.ChangeState(3);
        machine.Update();

        Assert.Equal(new[] { "1 begin", "1 update", "1 end 2", "2 begin" }, log);
        Assert.Equal((2, 3), (machine.PrevState, machine.CurrentState));
    }

    private class Observed : Subject { }

    private class Observer : IObserver
    {
        public int Count;
        public void ReceiveNotification() { ++Count; }
    }

    [Fact]
    public void Subject_notifies_each_entry_skipping_nulls_and_removes_one_entry()
    {
        var subject = new Observed();
        var observer = new Observer();
        subject.AddObserver(observer);
        subject.AddObserver(null);
        subject.AddObserver(observer);
        subject.NotifyObservers();
        subject.RemoveObserver(observer);
        subject.NotifyObservers();

        Assert.Equal(3, observer.Count);
    }

    [Fact]
    public void ObjectShaker_jitters_within_its_range_and_its_WaitTimer_puts_it_back()
    {
        ObjectShaker shaker = null;
        World.Load(() => shaker = new GameObject("Shaken").AddComponent<ObjectShaker>());
        shaker.transform.localPosition = new Vector3(1, 1, 1);
        shaker.ShakeVertically(0.5f, 0.1f);
        World.Step(0.05f);
        var p = shaker.transform.localPosition;
        Assert.True(p.x == 1 && p.z == 1 && Math.Abs(p.y - 1) <= 0.5f);

        // A second shake while shaking keeps the first one's origin.
        shaker.ShakeVertically(0.5f, 0.1f);
        World.Step(0.06f);
        World.Step(0.06f);
        Assert.Equal(new Vector3(1, 1, 1), shaker.transform.localPosition);
    }

    [Fact]
    public void Vector3QuinticEaser_eases_with_the_frame_time_and_ends_on_the_target()
    {
        var easer = new Vector3QuinticEaser();
        easer.Setup(Vector3.zero, new Vector3(32, 0, 0), 1.0f);
        World.Step(0.5f);
        easer.Update();
        Assert.Equal(new Vector3(31, 0, 0), easer.EaseOut());
        Assert.Equal(new Vector3(1, 0, 0), easer.EaseIn());

        easer.Update();
        Assert.True(easer.IsEnd());
        Assert.Equal(new Vector3(32, 0, 0), easer.EaseIn());
    }

    [Fact]
    public void ClothWind_adds_one_random_offset_to_every_axis_every_pitch_frames()
    {
        Cloth cloth = null;
        World.Load(() =>
        {
            var go = new GameObject("Flag");
            cloth = go.AddComponent<Cloth>();
            var wind = go.AddComponent<ClothWind>();
            World.SetField(wind, "mWindVector", new Vector3(1, 0, 2));
            World.SetField(wind, "mRandomizeIntensity", 0.4f);
            World.SetField(wind, "mRandomizePitch", 2);
        });
        var seen = new HashSet<Vector3>();
        for (var i = 0; i < 6; ++i)
        {
            World.Step(0.1f);
            var offset = cloth.externalAcceleration - new Vector3(1, 0, 2);
            Assert.True(Math.Abs(offset.x) <= 0.2f && Math.Abs(offset.x - offset.y) < 1e-5f && Math.Abs(offset.y - offset.z) < 1e-5f);
            seen.Add(cloth.externalAcceleration);
        }
        Assert.InRange(seen.Count, 3, 4);
    }

    [Fact]
    public void PatrolAnimalData_copy_leaves_the_id_and_shares_the_conditions()
    {
        var source = new PatrolAnimalData.PatrolAnimalDataElement { mId = 4, mAnimalId = 7, mInitialPosition = Vector3.one };
        source.mPatrolPatternDataElementList.Add(new PatrolAnimalData.PatrolPatternConditionDataElement { mPatternId = 2 });
        var copy = new PatrolAnimalData.PatrolAnimalDataElement(source);
        copy.mPatrolPatternDataElementList[0].mPatternId = 5;
        copy.mPatrolPatternDataElementList.Clear();

        Assert.Equal((0, 7, Vector3.one), (copy.mId, copy.mAnimalId, copy.mInitialPosition));
        Assert.Equal(5, Assert.Single(source.mPatrolPatternDataElementList).mPatternId);
    }

    [Theory]
    [InlineData(typeof(BugEffectLocator))]
    [InlineData(typeof(MiniGameEffectLocator))]
    public void Effect_locators_follow_their_object_stop_when_disabled_and_play_when_enabled(Type locator)
    {
        GameObject go = null;
        World.Load(() =>
        {
            var effect = new GameObject("Effect");
            effect.AddComponent<ParticleSystem>();
            Resources.Register("Prefabs/Effects/eff_100010000", effect);
            go = new GameObject("Locator");
            go.AddComponent(locator);
        });
        Wait(0.1f);
        go.transform.position = new Vector3(3, 0, 4);
        Wait(0.1f);
        var effect = Assert.Single(All<ParticleSystem>());
        Assert.True(effect.isPlaying);
        Assert.Equal(new Vector3(3, 0, 4), effect.transform.position);

        go.SetActive(false);
        Assert.False(effect.isPlaying);
        go.SetActive(true);
        Assert.True(effect.isPlaying);
    }
}
