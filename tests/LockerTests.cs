/*
 * Tests LockerObject in both of its modes over one shared scene: a cupboard with open and closed
 * images, a one-point shelf area whose collider the locker lists, and a cup parented to that
 * point. An image locker toggles when its current image is tapped. An angle locker swings 90
 * degrees about y and toggles whether the cup may be dragged.
 */
using UnityEngine;
using Xunit;

public class LockerTests : Stage
{
    LockerObject locker;
    Collider2D shelf;
    Interactable cup;

    /// <summary>
    /// angleBased picks the locker's mode, and Begin wakes everything only after every field is
    /// set.
    /// </summary>
    void Scene(bool angleBased)
    {
        World();
        locker = Make("Cupboard", 3f, 1f).AddComponent<LockerObject>();
        locker.isAngleBased = angleBased;
        locker.rotationAngleY = 90f;
        locker.OpenStateImage = Sprite("Open", 5f, 1f, 2f, locker.transform);
        locker.CloseStateImage = Sprite("Closed", 3f, 1f, 2f, locker.transform);
        var area = Area("Shelf", 3f, 1f, 1f, 1);
        // The shelf collider is both in the locker's list and among the cup's drop areas, so the
        // tests can watch the locker disable it.
        locker.arrayOfAreaUnderConsidration = new[] { shelf = area.GetComponent<Collider2D>() };
        cup = Item("Cup", 3f, 1f, shelf);
        cup.transform.SetParent(area.arrayOfPoints[0]);
        Begin();
    }

    [Fact]
    public void AnImageLockerOpensAndClosesOnATapAndLocksItsItems()
    {
        Scene(false);
        Assert.False(locker.OpenStateImage.activeSelf);

        // While the locker is closed, the first drag leaves the cup on its point and its touch on
        // the closed image opens the locker; only the second drag moves the cup to the ground.
        Drag(cup.transform.position, new Vector3(0f, -3.5f));
        Assert.NotNull(cup.transform.parent);
        Assert.True(locker.OpenStateImage.activeSelf);
        Assert.True(shelf.enabled);
        Drag(cup.transform.position, new Vector3(0f, -3.5f));
        Assert.Equal(new Vector3(0f, -3.5f), cup.transform.position);

        // (5.5, 1) lies on the open image (centre x 5, size 2); once closed, the cup must not drop
        // back onto the shelf, so it ends with no parent.
        Tap(new Vector3(5.5f, 1f));
        Assert.True(locker.CloseStateImage.activeSelf);
        Drag(cup.transform.position, new Vector3(3f, 1f));
        Assert.Null(cup.transform.parent);
    }

    [Fact]
    public void AnAngleLockerSwingsOnATapAndIgnoresTapsMidSwing()
    {
        Scene(true);
        Host.Run(1.1f);

        // (-5, 3) lies on nothing but the background, yet taps there are expected to swing this
        // locker.
        Tap(new Vector3(-5f, 3f));
        Assert.False(cup.isAllowToDrag);
        Host.Run(0.5f);
        // This tap comes 0.5 s into the swing and must be ignored: 0.6 s later the door rests at
        // 90 degrees and the cup is draggable.
        Tap(new Vector3(-5f, 3f));
        Host.Run(0.6f);
        Assert.Equal(90f, locker.transform.rotation.eulerAngles.y, 2);
        Assert.True(cup.isAllowToDrag);
        Assert.True(shelf.enabled);

        // Closing locks the cup and disables the shelf at once, while the swing back to 0 degrees
        // finishes within 1.1 s.
        Tap(new Vector3(-5f, 3f));
        Assert.False(cup.isAllowToDrag);
        Assert.False(shelf.enabled);
        Host.Run(1.1f);
        Assert.Equal(0f, locker.transform.rotation.eulerAngles.y, 2);
    }
}
