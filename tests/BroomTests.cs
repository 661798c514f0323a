/*
 * Checks that a held broom tilts and fades the dirt it covers, stops fading and straightens when
 * released, and drops fully faded dirt from its list, while dirt out of reach keeps full alpha.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BroomTests : Stage
{
    [Fact]
    public void DirtUnderAHeldBroomFadesAndIsRemoved()
    {
        World();
        var dirt = new[] { Sprite("Dirt", 2f, -3.5f, 1f), Sprite("FarDirt", 6f, -3.5f, 1f) }.Select(d => d.GetComponent<SpriteRenderer>()).ToList();
        var item = Item("Broom", 2f, -3.5f);
        var broom = item.gameObject.AddComponent<BroomScript>();
        broom.areaToCleanFrom = Make("Brush", 2f, -3.5f, item.transform).AddComponent<CircleCollider2D>();
        broom.arrayOfDirtToClean.AddRange(dirt);
        Begin();
        Host.Run(0.5f);
        // No touch yet, so the dirt under the broom still has full alpha.
        Assert.Equal(1f, dirt[0].color.a);

        Host.TouchDown(At(item.transform.position));
        Host.Run(0.5f);
        Assert.NotEqual(Quaternion.identity, item.transform.rotation);
        Host.TouchUp();
        Host.Run(0.1f);
        float faded = dirt[0].color.a;
        Host.Run(0.5f);
        // After 0.5 s held, alpha lies between 0.5 and 0.8, and it stays unchanged once the broom
        // is let go.
        Assert.InRange(faded, 0.5f, 0.8f);
        Assert.Equal(faded, dirt[0].color.a);
        Assert.Equal(Quaternion.identity, item.transform.rotation);

        Host.TouchDown(At(item.transform.position));
        Host.Run(1.5f);
        Assert.Equal(new[] { dirt[1] }, broom.arrayOfDirtToClean);
        Assert.Equal(1f, dirt[1].color.a);
    }
}
