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
        Begin();

        Drag(item.transform.position, new Vector3(4.4f, 0.3f));

        Assert.Same(area.arrayOfPoints[2], item.transform.parent);
        Assert.Equal(area.arrayOfPoints[2].position, item.transform.position);
    }
}
