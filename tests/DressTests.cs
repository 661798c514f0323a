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
        var folds = new[] { Blank(1f, 0.6f), Blank(0.5f, 0.5f) };
        var cloth = Sprite("Cloth", -3f, -3.5f);
        cloth.GetComponent<SpriteRenderer>().sprite = folds[1];
        var fold = cloth.AddComponent<ClothAttacherObjects>();
        fold.arrayOfFoldedTextures = folds;
        fold.currentIndexHolding = 1;
        fold.targetObjectTag = "Player";
        Begin();

        Drag(cloth.transform.position, new Vector3(3f, 0f), 1f);

        Assert.Equal(1, wearer.currentDressNumber);
        Assert.Equal(0, fold.currentIndexHolding);
        Assert.True(wearer.arrayOfDresses[1].activeSelf);
        Assert.False(wearer.arrayOfDresses[0].activeSelf);
        Assert.Same(folds[0], cloth.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new Vector3(3f, -4f), cloth.transform.position);
    }
}
