using UnityEngine;
using Xunit;

public class MilkFactoryTests : Stage
{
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
        milk.MilkPS = Make("Milk").AddComponent<ParticleSystem>();
        var pack = packer.gameObject.AddComponent<MilkBottlePacking>();
        pack.MagicPS = milk.MilkPS;
        (pack.beltAnimator = beltArt = Make("BeltArt").AddComponent<Animator>()).enabled = false;
    }

    Transform Bottle(float x)
    {
        var b = Item("Bottle", x, -3f, belt.GetComponent<Collider2D>(), packer.GetComponent<Collider2D>()).transform;
        Make("Cap", x, -3f, b).SetActive(false);
        Make("MilkLayer", x, -3f, b).transform.localScale = new Vector3(1f, 0f, 1f);
        return b;
    }

    [Fact]
    public void ABottleOnTheBeltIsFilledThenCappedAndCarriedOff()
    {
        Factory();
        var b = Bottle(-2f);
        var bottle = b.GetComponent<Interactable>();
        Begin();
        Drag(b.position, spot.position, 2f);
        Assert.False(bottle.isAllowToDrag);
        Assert.Equal(0f, b.Find("MilkLayer").localScale.y);
        Host.Run(4f);
        Assert.Equal("(2.37, 0.00, 0.00)", b.position + "");
        Assert.Equal(1f, b.Find("MilkLayer").localScale.y, 3);
        Assert.True(bottle.isAllowToDrag);

        Drag(b.position, packer.arrayOfPoints[0].position);
        Assert.False(beltArt.enabled);
        Host.Run(1f);
        Assert.True(beltArt.enabled);
        Assert.True(b.Find("Cap").gameObject.activeSelf);
        Host.Run(1.5f);
        Assert.False(beltArt.enabled);
        Assert.Same(packer.transform, b.parent);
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
            float full = Mathf.Min(i / 4f, 1f);
            Assert.Equal(full, level.localScale.y, 3);
            Assert.Equal(Mathf.Lerp(0.087f, 0.382f, full), drum.localPosition.y, 3);
        }
    }

    [Fact]
    public void FilledAndCappedBottlesGoToTheGroundAndAThirdOnTheBeltIsDroppedAgain()
    {
        Factory();
        var filled = Bottle(-8f);
        filled.Find("MilkLayer").localScale = Vector3.one;
        var capped = Bottle(-7f);
        capped.Find("Cap").gameObject.SetActive(true);
        var empty = new[] { Bottle(-6f), Bottle(-5f), Bottle(-4f) };
        Begin();
        foreach (var b in new[] { filled, capped })
        {
            Drag(b.position, spot.position, 1f);
            Assert.Null(b.parent);
            Assert.Equal("(0.00, -4.00, 0.00)", b.position + "");
        }
        foreach (var b in empty) Drag(b.position, spot.position);
        Assert.Same(belt.transform, empty[1].parent);
        Assert.Same(spot, empty[2].parent);
        Assert.False(empty[2].GetComponent<Interactable>().isAllowToDrag);
        Host.Run(1f);
        Assert.Equal("(0.00, 0.00, 0.00)", empty[2].position + "");
    }
}
