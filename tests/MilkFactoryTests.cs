/*
 * Drives the milk factory: cows dropped on the cow area raise the machine's milk level and drum
 * layer. A bottle dropped on the belt spot is filled and carried along, and the packer caps it
 * while running the belt animator. Factory builds the shared areas and links, and Bottle makes
 * bottles with a hidden Cap and an empty MilkLayer child, which the tests look up by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MilkFactoryTests : Stage
{
    /// <summary>
    /// The areas and transforms read after each drag: level and drum are the machine's milk layers,
    /// and spot is the belt's only point.
    /// </summary>
    PlacingObjectData cows, belt, packer;
    Transform level, drum, spot;
    Animator beltArt;

    void Factory()
    {
        World();
        cows = Area("Cows", -6f, 0f, 2f, 1);
        cows.isTouchedObjectReset = true;
        belt = Area("Belt", 0f, 0f, 2f, 0);
        belt.arrayOfPoints = new[] { spot = Make("Spot").transform };
        packer = Area("Packer", 5f, 0f, 2f, 1);
        var milk = Make("Machine").AddComponent<MilkFactoryLogic>();
        milk.cowPlacingArea = cows;
        milk.bottleBelt = belt;
        (milk.milkLayerInMachine = level = Make("Level").transform).localScale = new Vector3(1f, 0f, 1f);
        milk.drumMilkLayer = drum = Make("Drum").transform;
        var pack = packer.gameObject.AddComponent<MilkBottlePacking>();
        milk.MilkPS = pack.MagicPS = Make("Magic").AddComponent<ParticleSystem>();
        (pack.beltAnimator = beltArt = Make("BeltArt").AddComponent<Animator>()).enabled = false;
    }

    Transform Bottle(float x)
    {
        // Each bottle may drop onto either the belt or the packer.
        var b = Item("Bottle", x, -3f, belt.GetComponent<Collider2D>(), packer.GetComponent<Collider2D>()).transform;
        Make("Cap", parent: b).SetActive(false);
        Make("MilkLayer", parent: b).transform.localScale = new Vector3(1f, 0f, 1f);
        return b;
    }

    [Fact]
    public void ABottleOnTheBeltIsFilledThenCappedAndCarriedOff()
    {
        Factory();
        var b = Bottle(-2f);
        var bottle = b.GetComponent<Interactable>();
        Begin();
        // On the belt the bottle may not be dragged; after 4 s it has moved to about (2.37, 0), is
        // full (MilkLayer y scale 1) and is draggable again.
        Drag(b.position, spot.position, 2f);
        Assert.False(bottle.isAllowToDrag);
        Host.Run(4f);
        Assert.Equal("(2.37, 0.00, 0.00)", b.position + "");
        Assert.Equal(1f, b.Find("MilkLayer").localScale.y, 3);
        Assert.True(bottle.isAllowToDrag);

        // At the packer the belt animator stays off at first, runs with the cap shown after 1 s,
        // and is off again 1.5 s later, leaving the bottle at local (2.13, -0.76).
        Drag(b.position, packer.arrayOfPoints[0].position);
        Assert.False(beltArt.enabled);
        Host.Run(1f);
        Assert.True(beltArt.enabled);
        Assert.True(b.Find("Cap").gameObject.activeSelf);
        Host.Run(1.5f);
        Assert.False(beltArt.enabled);
        Assert.Equal("(2.13, -0.76, 0.00)", b.localPosition + "");
    }

    [Fact]
    public void EachCowRaisesTheLevelAndTheDrumByAQuarterUpToFull()
    {
        Factory();
        var cow = Item("Cow", -3f, -3f, cows.GetComponent<Collider2D>()).transform;
        Begin();
        for (int i = 1; i <= 5; i++)
        {
            Drag(cow.position, cows.arrayOfPoints[0].position, 1.5f);
            // Five cows give levels 0.25, 0.5, 0.75, 1 and 1, so the fifth is capped at full; the
            // drum's y follows the same fraction between 0.087 and 0.382, e.g. 0.5 gives 0.2345.
            float full = Mathf.Min(i / 4f, 1f);
            Assert.Equal(full, level.localScale.y, 3);
            Assert.Equal(Mathf.Lerp(0.087f, 0.382f, full), drum.localPosition.y, 3);
        }
    }

    [Fact]
    public void FilledAndCappedBottlesGoToTheGroundAndAThirdOnTheBeltIsDroppedAgain()
    {
        Factory();
        // Five bottles at x -8 to -4: the first is already full, the second already capped and the
        // rest are empty.
        var b = new[] { -8f, -7f, -6f, -5f, -4f }.Select(Bottle).ToArray();
        b[0].Find("MilkLayer").localScale = Vector3.one;
        b[1].Find("Cap").gameObject.SetActive(true);
        Begin();
        // Each bottle in turn is dropped on the single spot; the full and capped ones must end at
        // (0, -4), the Ground's position, the fourth stays under the belt itself, and the fifth
        // sits under the spot, locked.
        foreach (var t in b) Drag(t.position, spot.position, 1f);
        Assert.All(b.Take(2), t => Assert.Equal("(0.00, -4.00, 0.00)", t.position + ""));
        Assert.Same(belt.transform, b[3].parent);
        Assert.Same(spot, b[4].parent);
        Assert.False(b[4].GetComponent<Interactable>().isAllowToDrag);
    }
}
