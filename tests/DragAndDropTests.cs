/*
 * Checks where dragged items end up and how they look while moving. An item may land on the
 * nearest free point of an area it lists, on the ground below, or back at its start. Each test
 * builds a world, areas and items, calls Begin and drives touches through Host or Drag.
 */
using UnityEngine;
using Xunit;

public class DragAndDropTests : Stage
{
    [Fact]
    public void AnItemDroppedOnAnAreaTakesTheNearestFreePoint()
    {
        World();
        var area = Area("Shelf", 4f, 0f, 4f, 4);
        var item = Item("Apple", -3f, -3f, area.GetComponent<Collider2D>());
        Transform placed = null;
        // The point reported by OnObjectPlaced is caught so it can be compared with the item's new
        // parent.
        area.OnObjectPlaced += p => placed = p;
        Begin();

        Drag(item.transform.position, new Vector3(4.4f, 0.3f));

        Assert.Same(area.arrayOfPoints[2], item.transform.parent);
        Assert.Equal(area.arrayOfPoints[2].position, item.transform.position);
        Assert.Same(area.arrayOfPoints[2], placed);
    }

    [Fact]
    public void ADropKeepsItsPointSkipsFullOrUnlistedAreasAndStaysOnGround()
    {
        World();
        var shelf = Area("Shelf", 4f, 1f, 2f, 2);
        var full = Area("Full", -4f, 1f, 1f, 1);
        Area("Other", 0f, 1f, 1f, 1);
        Collider2D s = shelf.GetComponent<Collider2D>(), f = full.GetComponent<Collider2D>();
        var kept = Item("Kept", 3.6f, 1f, s);
        // Kept already sits on point 1. After the shelf is refreshed through StateSaverAndLoader,
        // it stays on that point, now at x 4.5.
        kept.transform.SetParent(shelf.arrayOfPoints[1]);
        Item("Held", -4f, 1f).transform.SetParent(full.arrayOfPoints[0]);
        var a = Item("A", -7f, -1f, f);
        // B lists both the shelf and Full but is dropped on Other, which no item lists.
        var b = Item("B", -6f, -1f, s, f);
        var c = Item("C", -5f, -1f, s);
        var grouped = Item("Grouped", 4.5f, 1f, s);
        grouped.transform.SetParent(Make("Group").transform);
        background.GetComponent<StateSaverAndLoader>().arrayOfPlacingObjectsToRefresh = new[] { shelf };
        Begin();
        Host.Run(0.5f);
        Assert.Same(shelf.arrayOfPoints[1], kept.transform.parent);
        Assert.Equal(4.5f, kept.transform.position.x, 3);

        // A lands on Full, whose only point is held, so it falls to (-4, -4). B falls from the
        // unlisted Other. C is let go on the ground and keeps its spot with sorting order 850.
        Drag(a.transform.position, new Vector3(-4f, 1f));
        Drag(b.transform.position, new Vector3(0f, 1f));
        Drag(c.transform.position, new Vector3(-2f, -3.5f));

        Assert.Equal(new Vector3(-4f, -4f), a.transform.position);
        Assert.Equal(new Vector3(0f, -4f), b.transform.position);
        Assert.Equal(new Vector3(-2f, -3.5f), c.transform.position);
        Assert.Equal(850, c.GetComponent<SpriteRenderer>().sortingOrder);

        // Grouped's parent is not a point, and InteractedWith puts it on point 0, the shelf's free
        // point.
        grouped.InteractedWith();
        Assert.Same(shelf.arrayOfPoints[0], grouped.transform.parent);
    }

    [Fact]
    public void TheTopDraggableItemIsPickedAndSortedByHeight()
    {
        World();
        Item("Low", 0f, 0f);
        var top = Item("Top", 0.1f, 0f);
        var locked = Item("Locked", -0.1f, 0f);
        top.GetComponent<SpriteRenderer>().sortingOrder = 5;
        locked.GetComponent<SpriteRenderer>().sortingOrder = 9;
        locked.isAllowToDrag = false;
        Begin();

        // Three items overlap the origin. Locked has order 9 but cannot be dragged, so Top with
        // order 5 is picked.
        Host.TouchDown(At(Vector3.zero));
        Host.TouchMove(At(new Vector3(0f, -1f)));
        Assert.Same(top.gameObject, ItemMover.selectedItem);
        // While held, the item is scaled to 0.7. After release it falls to y -4 with sorting order
        // 900.
        Assert.Equal(0.7f, top.transform.localScale.x, 3);
        Host.TouchUp();
        Host.Run(1f);

        Assert.Equal(new Vector3(0.1f, -4f), top.transform.position);
        Assert.Equal(900, top.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void AnItemGoesHomeWithNowhereToLandOrFromAResettingArea()
    {
        World();
        // The ground is moved to x 100, so nothing lies below these drops.
        ground.transform.position = new Vector3(100f, -4f);
        var bin = Area("Bin", 4f, 1f, 1f, 1);
        bin.isTouchedObjectReset = true;
        var lost = Item("Lost", -3f, -1f);
        var kite = Item("Kite", -1f, -1f);
        kite.isCheckDownwards = false;
        var fed = Item("Fed", -2f, -1f, bin.GetComponent<Collider2D>());
        Transform placed = null;
        bin.OnObjectPlaced += p => placed = p;
        Begin();

        // Kite does not check downwards, so when let go in the air it returns to (-1, -1).
        Drag(kite.transform.position, new Vector3(1f, 2f));
        Assert.Equal(new Vector3(-1f, -1f), kite.transform.position);
        Drag(lost.transform.position, new Vector3(0f, 2f));
        // Fed lands in the bin, which reports point 0, but the bin resets touched objects, so Fed
        // ends back at (-2, -1).
        Drag(fed.transform.position, new Vector3(4f, 1f));

        Assert.Equal(new Vector3(-3f, -1f), lost.transform.position);
        Assert.Same(bin.arrayOfPoints[0], placed);
        Assert.Equal(new Vector3(-2f, -1f), fed.transform.position);
    }
}
