/*
 * Checks a folded cloth in two cases. Dropped on a character tagged Player, it swaps the worn
 * dress with the one it holds. Dropped above a rack, it takes a free rack point or, when every
 * point is taken, falls to the ground.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DressTests : Stage
{
    [Fact]
    public void AFoldedClothDroppedOnACharacterSwapsDresses()
    {
        World();
        var girl = Sprite("Girl", 3f, 0f, 2f);
        girl.tag = "Player";
        girl.AddComponent<BoxCollider2D>();
        var wearer = girl.AddComponent<CharacterManager>();
        wearer.arrayOfDresses = new[] { Make("Dress0", 3f, 0f, girl.transform), Make("Dress1", 3f, 0f, girl.transform) };
        // Two blank sprites of different sizes are the fold textures; the cloth starts showing
        // fold 1.
        var folds = new[] { Blank(1f, 0.6f), Blank(0.5f, 0.5f) };
        var cloth = Sprite("Cloth", -3f, -3.5f);
        cloth.GetComponent<SpriteRenderer>().sprite = folds[1];
        var fold = cloth.AddComponent<ClothAttacherObjects>();
        fold.arrayOfFoldedTextures = folds;
        fold.currentIndexHolding = 1;
        fold.targetObjectTag = "Player";
        Begin();

        // Expected after the drop: dress 0 → 1 on the wearer and index 1 → 0 on the cloth. The
        // cloth's sprite and box size follow fold 0, and it falls below the drop point to (3, -4).
        Drag(cloth.transform.position, new Vector3(3f, 0f), 1f);

        Assert.Equal(1, wearer.currentDressNumber);
        Assert.Equal(0, fold.currentIndexHolding);
        Assert.True(wearer.arrayOfDresses[1].activeSelf);
        Assert.False(wearer.arrayOfDresses[0].activeSelf);
        Assert.Same(folds[0], cloth.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal((Vector2)folds[0].bounds.size, cloth.GetComponent<BoxCollider2D>().size);
        Assert.Equal(new Vector3(3f, -4f), cloth.transform.position);
    }

    [Fact]
    public void AClothLetGoAboveAFullRackFallsToTheGroundAndAFreePointStillTakesIt()
    {
        World();
        var rack = Area("Rack", 3f, -1.5f, 2f, 2);
        // A child on each of the rack's two points leaves the rack full.
        var taken = rack.arrayOfPoints.Select(point => Make("Taken", 0f, 0f, point)).ToArray();
        var cloth = Sprite("Cloth", -3f, -3.5f);
        var fold = cloth.AddComponent<ClothAttacherObjects>();
        fold.arrayOfAreasToCollideWith = new Collider2D[] { rack.GetComponent<BoxCollider2D>() };
        fold.targetObjectTag = "Player";
        Begin();

        Drag(cloth.transform.position, new Vector3(2.5f, 1f), 1f);

        // With no free point the cloth stays unparented, lands at (2.5, -4) and keeps unit scale.
        Assert.Null(cloth.transform.parent);
        Assert.Equal(new Vector3(2.5f, -4f), cloth.transform.position);
        Assert.Equal(Vector3.one, cloth.transform.localScale);

        // With the child on point 0 destroyed, the same drop now lands the cloth on that point.
        Object.Destroy(taken[0]);
        Drag(cloth.transform.position, new Vector3(2.5f, 1f), 1f);

        Assert.Same(rack.arrayOfPoints[0], cloth.transform.parent);
        Assert.Equal(rack.arrayOfPoints[0].position, cloth.transform.position);
    }
}
