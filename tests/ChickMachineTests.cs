/*
 * Builds an incubator with four slots, a hatch template whose animation clip fires AfterEggHatch
 * at 0.5 s, six buttons and one door whose areas are the slots. It then checks on/off hatching and
 * the day and temperature steppers. The machine is driven only through button onClick events and
 * Host.Run. State is read from each slot's first point and from whether the first slot's collider
 * is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChickMachineTests : Stage
{
    ChickMachine m;
    PlacingObjectData[] slots;
    Button[] b;

    void Machine()
    {
        World();
        slots = Enumerable.Range(0, 4).Select(i => Area("Slot", i * 2f, 1f, 1f, 1)).ToArray();
        var hatch = new GameObject("Hatch");
        hatch.SetActive(false);
        var a = hatch.AddComponent<Animator>();
        a.enabled = false;
        a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { events = new[] { new AnimationEvent { functionName = "AfterEggHatch", time = 0.5f } } } } };
        hatch.AddComponent<EggHatchController>().ChickObject = Make("Chick", parent: hatch.transform);
        var go = Make("Machine");
        m = go.AddComponent<ChickMachine>();
        m.arrayOfChickPoints = slots.Select(s => s.transform).ToArray();
        m.eggPrefab = hatch;
        m.LightObject = Make("Light", parent: go.transform);
        // Buttons 0–3 step days down and up and temperature down and up, 4 is On and 5 is Off, as
        // the assignments below set.
        b = Enumerable.Range(0, 6).Select(_ => Make("B", parent: go.transform).AddComponent<Button>()).ToArray();
        (m.onButton, m.offButton) = (b[4].gameObject, b[5].gameObject);
        (m.deincreaseDayButton, m.increaseDayButton, m.deincreaseTempButton, m.increaseTempButton) = (b[0], b[1], b[2], b[3]);
        (m.dayCounterDisplay = go.AddComponent<Text>()).text = "0";
        (m.TempCounterDisplay = go.AddComponent<Text>()).text = "37";
        var door = Make("Door").AddComponent<LockerObject>();
        door.isWorkingIndependently = false;
        door.arrayOfAreaUnderConsidration = slots.Select(s => s.GetComponent<Collider2D>()).ToArray();
        m.arrayOfDoors = new[] { door };
    }

    Transform Point(int i) => slots[i].arrayOfPoints[0];
    /// <summary>
    /// The door works on the slots' colliders, so an enabled collider on the first slot stands for
    /// an open door.
    /// </summary>
    bool Open => slots[0].GetComponent<Collider2D>().enabled;

    [Fact]
    public void OffHatchesEachEggInTurnSkippingChicksThenOpens()
    {
        Machine();
        int[] at = { 0, 1, 3 };
        // Items go to slots 0, 1 and 3; the one for slot 1 is already a chick, and slot 2 stays
        // empty.
        var eggs = at.Select(i => Item(i == 1 ? "Chick" : "Egg", -6f - i, -3f, slots[i].GetComponent<Collider2D>()).transform).ToArray();
        Begin();
        // On, then 1.1 s, opens the door so the items can be dragged in.
        b[4].onClick.Invoke();
        Host.Run(1.1f);
        Assert.True(Open);
        for (int i = 0; i < 3; i++) Drag(eggs[i].position, Point(at[i]).position);

        // Off closes the door, lights the lamp and starts hatching in turn. At 2.1 s the first egg
        // is hidden and unparented while the egg on slot 3 still waits. At 3.6 s that egg is
        // hidden too and a chick sits exactly on slot 0. The chick on slot 1 is left alone.
        b[5].onClick.Invoke();
        Assert.False(Open);
        Assert.True(m.LightObject.activeSelf);
        Host.Run(2.1f);
        Assert.False(eggs[0].gameObject.activeSelf);
        Assert.Null(eggs[0].parent);
        Assert.Same(eggs[2], Point(3).GetChild(0));
        Host.Run(1.5f);
        Assert.False(eggs[2].gameObject.activeSelf);
        var chick = Point(0).GetChild(0);
        Assert.Equal("Chick", chick.name);
        Assert.Equal(Point(0).position + "", chick.position + "");
        Assert.Equal(1, Point(1).childCount);
        // Once every egg has hatched, the door opens and the light goes out.
        Host.Run(4f);
        Assert.Equal("Chick", Point(3).GetChild(0).name);
        Assert.True(Open);
        Assert.False(m.LightObject.activeSelf);
    }

    [Fact]
    public void DayAndTemperatureStepWithinTheirRanges()
    {
        Machine();
        Begin();
        // Each tuple is button, presses and expected text. Days stop at 0 and at 31 despite 40
        // presses. Temperature steps by 0.1, 37 → 37.2 → 38 → 39, stays at 39, and 20 presses down
        // give 37.
        foreach (var (k, n, shown) in new[] { (0, 1, "0"), (1, 40, "31"), (0, 1, "30"), (3, 2, "37.2"), (3, 8, "38"), (3, 10, "39"), (3, 5, "39"), (2, 20, "37") })
        {
            for (int i = 0; i < n; i++) b[k].onClick.Invoke();
            Assert.Equal(shown, (k < 2 ? m.dayCounterDisplay : m.TempCounterDisplay).text);
        }
    }
}
