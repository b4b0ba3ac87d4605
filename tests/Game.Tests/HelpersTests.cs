/*
 * Tests for the helper classes: time lines, the action motor, the clamped movable vector, the
 * sampler, the state machine, script messages, layout lookup and table loading. Target is a
 * minimal ITimeLineTarget whose position, scale and colour the time lines write, so each step can
 * be read back. The tests run in plain code, with FrameRunner reset only where game objects are
 * made.
 */
using System.Collections.Generic;
using PMath;
using StateMachineBase.SimpleHFSM;
using UnityEngine;
using Xunit;

public class HelpersTests
{
    class Target : ITimeLineTarget
    {
        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; }
        public Color32 Color { get; set; }
    }

    [Fact]
    public void TimeLineMovesToBOverFramesAndLoops()
    {
        var t = new Target();
        // Goes to x 4 over 4 frames, back to 0 over 2, then loops.
        var tl = new TimeLine(t).moveTo(new Vector3(4, 0, 0), 4).moveTo(Vector3.zero, 2).loop();
        var xs = new List<float>();
        for (int i = 0; i < 12; ++i)
        {
            Assert.False(tl.step());
            xs.Add(t.Position.x);
        }
        // The first step leaves x at 0, four steps of 1 reach 4, two steps of 2 return to 0, and
        // the looped pass starts straight at 1; step stays false because the loop never ends.
        Assert.Equal(new float[] { 0, 1, 2, 3, 4, 2, 0, 1, 2, 3, 4, 2 }, xs);
    }

    [Fact]
    public void LoopedAndGroupsAndRepeatedFunctionsRunOnEveryPass()
    {
        var t = new Target();
        int calls = 0;
        var f = new TimeLine.FuncExector();
        f.setup(() => ++calls, 2);
        var s = new TimeLine.ScaleChanger();
        s.setup(Vector3.one, 2, NTweener.linear);
        // and runs the scale change alongside the move, add counts the function runs, and the two
        // then actions zero position and scale so each loop pass starts from the same values.
        var tl = new TimeLine(t).moveTo(new Vector3(2, 0, 0), 2).and(s).add(f).then(() => t.Position = Vector3.zero).then(() => t.Scale = Vector3.zero).loop();
        tl.step();
        for (int pass = 1; pass <= 2; ++pass)
        {
            tl.step();
            Assert.Equal(new Vector3(1, 0, 0), t.Position);
            // One step into each pass the move and scale are halfway: x 1 of 2 and scale 0.5.
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), t.Scale);
            tl.step(); tl.step();
            // The function set up with 2 adds two calls per pass.
            Assert.Equal(2 * pass, calls);
        }
    }

    [Fact]
    public void TimeLineStopsWhenClearedAndChasesTheTargetsLastPosition()
    {
        var t = new Target();
        TimeLine tl = null;
        tl = new TimeLine(t).then(() => tl.clear()).then(() => t.Scale = Vector3.one);
        // The first then clears the line, so step reports it finished and the second then never
        // runs.
        Assert.True(tl.step());
        Assert.Equal(Vector3.zero, t.Scale);

        FrameRunner.Reset();
        var go = new GameObject("goal");
        go.transform.position = new Vector3(10, 0, 0);
        tl = new TimeLine(t).moveTo(go.transform, 4);
        tl.step();
        go.transform.position = new Vector3(20, 0, 0);
        tl.step();
        Object.Destroy(go);
        while (!tl.step()) { }
        // Moving to a transform follows its latest position; after the goal moves to 20 and is
        // destroyed, the line still ends at 20.
        Assert.Equal(new Vector3(20, 0, 0), t.Position);
    }

    [Fact]
    public void ActionMotorStopsWhenItsActionClearsIt()
    {
        var motor = new ActionMotor();
        int calls = 0;
        motor.setup(() => { ++calls; motor.clear(); });
        motor.charge(3);
        motor.update();
        motor.update();
        // Charged with 3 but the action clears the motor on its first run, so it runs once and
        // Amount drops to 0.
        Assert.Equal(1, calls);
        Assert.Equal(0, motor.Amount);
    }

    [Fact]
    public void MovableClampsToItsMarginAndSnapsBack()
    {
        var m = new SmoothLimitedRangeMovableVector2(Vector2.zero, new Vector2(10, 10), new Vector2(2, 2), new Vector2(2, 2), 0.5f, 0.5f);
        // With a 0..10 range and a margin of 2, a pull to x 15 stops at 12.
        m.update(0.25f, new Vector2(15, 5));
        Assert.Equal(new Vector2(12, 5), m.pos);
        Assert.False(m.IsInside);
        m.update(0.25f);
        Assert.InRange(m.pos.x, 10.0001f, 11f);
        m.update(0.25f);
        // With no pull it eases back, between 10 and 11 after one update and exactly 10 after two.
        Assert.Equal(new Vector2(10, 5), m.pos);
        Assert.True(m.IsInside);
    }

    [Fact]
    public void SamplerAveragesTheLastSamples()
    {
        var s = new SmoothLinedSamplerFloat(3);
        foreach (var v in new float[] { 100, 2, 4, 9 }) s.addSample(v);
        // With a window of 3, 100 drops out, leaving (2 + 4 + 9) / 3 = 5.
        Assert.Equal(5f, s.Average);
    }

    class M : Machine { }
    /// <summary>
    /// Logs each signal it gets by name; the processEvent overloads are picked by signal type.
    /// </summary>
    class S<P> : State<P> where P : Machine
    {
        public string name;
        public List<string> log;
        public S(P parent, string name, List<string> log) : base(parent) { this.name = name; this.log = log; }
        void processEvent(SignalEnter e) { log.Add(name + ".enter"); }
        void processEvent(SignalExit e) { log.Add(name + ".exit"); }
        void processEvent(SignalTick e) { log.Add(name + ".tick"); }
    }

    [Fact]
    public void HfsmGoesParentChildSiblingAndBack()
    {
        var log = new List<string>();
        var m = new M();
        var a = new S<M>(m, "A", log);
        var b = new S<M>(m, "B", log);
        var b1 = new S<S<M>>(b, "B1", log);
        var b2 = new S<S<M>>(b, "B2", log);
        m.transition(b);
        b.transition(b1);
        b1.transition(b2);
        m.tick();
        b2.transition(b);
        m.tick();
        m.transition(a);
        // Entering B1 enters B first, a sibling move exits B1 and enters B2, a tick runs the
        // parent before the child, moving B2 to its parent re-enters B, and moving the machine to
        // A exits B.
        Assert.Equal(new[] { "B.enter", "B1.enter", "B1.exit", "B2.enter", "B.tick", "B2.tick", "B2.exit", "B.exit", "B.enter", "B.tick", "B.exit", "A.enter" }, log);
    }

    [Fact]
    public void MessageResolvesVariablesAndSurvivesSerialize()
    {
        var msgs = new Script.Messages();
        // add returns the key "m:0"; after a round trip through serialize and load, the variables
        // are filled in and the outer newlines dropped.
        var key = msgs.add("m", "\nhello name @ gold\n");
        var loaded = new Script.Messages();
        loaded.load((Dictionary<string, object>)MiniJSON.Json.Deserialize(msgs.serialize()));
        var state = new Script.StateStack.State();
        state.Env.setVariable("name", "Alice");
        state.Env.setVariable("gold", 30);
        Assert.Equal("m:0", key);
        Assert.Equal("hello Alice @ 30", loaded.getMessage(key, state));
    }

    [Fact]
    public void LayoutFindsLayersByName()
    {
        FrameRunner.Reset();
        var go = new GameObject("layout");
        go.SetActive(false);
        var layout = go.AddComponent<Script.LayoutComponents>();
        var layers = new[] { new GameObject("bg").AddComponent<RectTransform>(), new GameObject("chara").AddComponent<RectTransform>() };
        // The private layers_ array is filled by reflection before the object is activated; find
        // returns the layer with a matching name, or null.
        typeof(Script.LayoutComponents).GetField("layers_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(layout, layers);
        go.SetActive(true);
        Assert.Same(layers[1], layout.find("chara"));
        Assert.Same(layers[0], layout.find("bg"));
        Assert.Null(layout.find("none"));
    }

    [Fact]
    public void TableLoadLoadsTablesAndCallsBack()
    {
        FrameRunner.Reset();
        bool done = false;
        new GameObject("t").AddComponent<TableLoad>().setup(() => done = true);
        // The callback has already run without any frame stepped, and the message table is loaded.
        Assert.True(done);
        Assert.NotNull(ServiceLocator<TableResources>.Instance.getTable("message"));
    }
}
