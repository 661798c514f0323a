/*
 * Builds a five-point field with a FarmManager that holds four inactive plant templates, each with
 * dirt and a vegetable child, plus a seed that may land on the field. Tests check that a dropped
 * seed grows the plant its name picks on that point, and that the seed goes back to its start.
 * They also check that a tapped vegetable can be dragged off, after which the dirt fades and the
 * plant is destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmTests : Stage
{
    PlacingObjectData field;
    Interactable seed;

    void Farm()
    {
        World();
        field = Area("Field", 4f, -2f, 5f, 5);
        seed = Item("Seed", -3f, -3f, field.GetComponent<Collider2D>());
        field.gameObject.AddComponent<FarmManager>().arrayOfPlantsPrefabs = "Cabbage Carrot Corn Wheat".Split().Select(n =>
        {
            var plant = new GameObject(n);
            plant.SetActive(false);
            plant.AddComponent<SpriteRenderer>().sprite = Blank(0.5f, 3f);
            plant.AddComponent<BoxCollider2D>();
            var v = plant.AddComponent<VegetableController>();
            v.arrayOfDirt = new[] { Sprite("Dirt", 0f, 0f, 1f, plant.transform).GetComponent<SpriteRenderer>() };
            v.VegetableObject = Sprite("Vegetable", 0f, 0f, 0.5f, plant.transform);
            // The vegetable cannot be dragged at first; the test taps it before dragging.
            v.VegetableObject.AddComponent<BoxCollider2D>().gameObject.AddComponent<Interactable>().isAllowToDrag = false;
            return plant;
        }).ToArray();
    }

    [Fact]
    public void ASeedGrowsItsPlantAndATapPicksTheVegetable()
    {
        Farm();
        seed.name = "CarrotSeed";
        Begin();
        var point = field.arrayOfPoints[1];
        Drag(seed.transform.position, point.position);
        var plant = point.GetChild(0).GetComponent<VegetableController>();
        var veg = plant.VegetableObject.transform;
        Assert.Equal("Carrot(Clone)", plant.name);

        // A tap above the plant's base picks the vegetable, moving it from the plant to the field
        // point.
        Tap(plant.transform.position + Vector3.up * 1.2f);
        Assert.Same(point, veg.parent);
        Drag(veg.position, new Vector3(0f, -3.5f));
        Assert.Equal("(0.00, -3.50, 0.00)", veg.position + "");
        // At 0.5 s the dirt's alpha is 0 but the plant remains. About 0.1 s later it is destroyed,
        // while the vegetable, no longer its child, survives.
        Host.Run(0.5f);
        Assert.Equal(0f, plant.arrayOfDirt[0].color.a);
        Assert.True(plant);
        Host.Run(0.1f);
        Assert.False(plant);
        Assert.True(veg);
    }

    [Fact]
    public void EachSeedNameGrowsItsPlantAtItsPointAndOthersGrowCabbage()
    {
        Farm();
        Begin();
        var seeds = "CabbageSeed CarrotSeed CornSeed WheatSeed Pebble".Split();
        var plants = "Cabbage Carrot Corn Wheat Cabbage".Split();
        // Each known seed name grows its own plant, and the unknown name Pebble grows Cabbage.
        // Each clone sits on its point, and the seed is back at (-3, -3) for the next round.
        for (int i = 0; i < 5; i++)
        {
            seed.name = seeds[i];
            var point = field.arrayOfPoints[i];
            Drag(seed.transform.position, point.position);
            Assert.Equal(plants[i] + "(Clone)", point.GetChild(0).name);
            Assert.Equal(point.position + "", point.GetChild(0).position + "");
            Assert.Equal("(-3.00, -3.00, 0.00)", seed.transform.position + "");
        }
    }
}
