/*
 * Builds dispensers from a sprite, an output point and held items. It checks that taps hand out
 * items in turn at the output point and wrap to the first one. It also checks that a finite
 * dispenser hands out its child items and that a picking dispenser starts a drag on its item at
 * once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DispenserTests : Stage
{
    /// <summary>
    /// Makes the dispenser at (x, 1) with its output at (4.2, outY). The items are made at (x, 3),
    /// may land on area and are parented to the dispenser, so they count among its children.
    /// </summary>
    ObjectGenerator Dispenser(string name, float x, float outY, Collider2D area, params string[] items)
    {
        var made = Sprite(name, x, 1f, 1.5f).AddComponent<ObjectGenerator>();
        made.instantiationPoint = Make("Out", 4.2f, outY, made.transform).transform;
        made.arrayOfObjectsHolding = items.Select(n => Item(n, x, 3f, area).gameObject).ToArray();
        foreach (var item in made.arrayOfObjectsHolding) item.transform.SetParent(made.transform);
        return made;
    }

    [Fact]
    public void TapsHandOutTheObjectsInTurnAndWrap()
    {
        World();
        var basket = Dispenser("Basket", 0f, -3.5f, null, "Egg0", "Egg1");
        // With hide-at-start set, only the handed-out egg is active after the first tap.
        basket.isObjectToHideAutoAtStart = true;
        var eggs = basket.arrayOfObjectsHolding;
        Begin();

        Tap(new Vector3(0f, 1f));
        Assert.True(eggs[0].activeSelf);
        Assert.False(eggs[1].activeSelf);
        Drag(eggs[0].transform.position, new Vector3(-3f, -3.5f));
        Tap(new Vector3(0f, 1f));
        // The second tap gives Egg1 at (4.2, -3.5), and the third wraps to Egg0, moving it back
        // from where it was dropped.
        Assert.Equal(new Vector3(4.2f, -3.5f), eggs[1].transform.position);
        Tap(new Vector3(0f, 1f));
        Assert.Equal(new Vector3(4.2f, -3.5f), eggs[0].transform.position);
    }

    [Fact]
    public void AFiniteDispenserDrainsItsChildrenAndAPickingOneStartsADrag()
    {
        World();
        var tray = Area("Tray", 4f, 0f, 2f, 2);
        var crate = Dispenser("Crate", -4f, 0f, tray.GetComponent<Collider2D>(), "A0", "A1", "A2");
        crate.isGenerateInfinite = false;
        var apples = crate.arrayOfObjectsHolding;
        // With the array emptied, the apples remain only as the crate's children, and the later
        // taps hand those out.
        crate.arrayOfObjectsHolding = new GameObject[0];
        var jar = Dispenser("Jar", 0f, 0f, null, "Candy");
        jar.isObjectPickWhenClick = true;
        var candy = jar.arrayOfObjectsHolding[0];
        Begin();

        Host.TouchDown(At(new Vector3(0f, 1f)));
        Assert.Same(candy, ItemMover.selectedItem);
        // The second touch-down lands on the crate without a release, yet the candy is what moves
        // and the crate keeps its four children, so the jar's drag carries on.
        Host.TouchDown(At(new Vector3(-4f, 1f)));
        Host.TouchMove(At(new Vector3(-1f, -3.5f)));
        Host.TouchUp();
        Host.Run(0.5f);
        Assert.Equal(new Vector3(-1f, -3.5f), candy.transform.position);
        Assert.Equal(4, crate.transform.childCount);

        for (int i = 0; i < 3; i++) Tap(new Vector3(-4f, 1f));
        Host.Run(1f);
        // The apples take tray points 1 and then 0. The third finds the tray full and falls from
        // the output to the ground at y -4, leaving only the Out child.
        Assert.Same(tray.arrayOfPoints[1], apples[0].transform.parent);
        Assert.Same(tray.arrayOfPoints[0], apples[1].transform.parent);
        Assert.Equal(new Vector3(4.2f, -4f), apples[2].transform.position);
        Assert.Equal(1, crate.transform.childCount);
    }
}
