/*
 * Checks StateSaverAndLoader. A scene is played, then left with the back key, which writes
 * Test.dat under Host.DataPath. The scene is then rebuilt in a fresh Test scene and compared with
 * what was there. State renders each item's parent, local position, scale, drag flag, activity and
 * sorting layer. It adds the box's index, the lamp and sign counts, the sign's sprite and the
 * camera x, so one string comparison covers them all.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveLoadTests : Stage
{
    readonly StringWriter log = new StringWriter();
    Interactable[] items;
    ObjectGenerator box;
    SwitcherObject lamp;
    StateChangerObject sign;

    /// <summary>
    /// Console output is captured for each test so that load messages can be asserted on.
    /// </summary>
    public SaveLoadTests() => Console.SetOut(log);

    void Build()
    {
        World();
        background.GetComponent<ItemMover>().BottomYLimit = -8f;
        var shelf = Area("Shelf", 4f, 0f, 4f, 2);
        // Items placed on the shelf take sorting order 7, which the order checks below expect.
        shelf.sortingOrderOfPlacingObject = 7;
        box = Sprite("Box", -6f, -1.5f, 1f).AddComponent<ObjectGenerator>();
        var area = shelf.GetComponent<Collider2D>();
        // The pear starts on the shelf's first point, and the two eggs are placed under the box as
        // its generator's held objects.
        items = new[] { Item("Apple", -3f, -3.5f, area), Item("Pear", 3.2f, 0.1f, area), Item("Egg", -6f, -1.5f), Item("Egg2", -6f, -1.5f) };
        items[1].transform.SetParent(shelf.arrayOfPoints[0]);
        box.instantiationPoint = box.transform;
        box.isObjectToHideAutoAtStart = true;
        box.arrayOfObjectsHolding = items.Skip(2).Select(i => i.gameObject).ToArray();
        foreach (var egg in box.arrayOfObjectsHolding) egg.transform.SetParent(box.transform);
        lamp = Sprite("Lamp", 5f, 3f, 1f).AddComponent<SwitcherObject>();
        lamp.arrayOfToTurnOn = new[] { Make("Light", parent: lamp.transform) };
        lamp.arrayOfToTurnOn[0].SetActive(false);
        sign = Sprite("Sign", 7f, 3f, 1f).AddComponent<BoxCollider2D>().gameObject.AddComponent<StateChangerObject>();
        sign.isSpriteBased = true;
        sign.arrayOfSpritesToChangeWith = new[] { Blank(1, 1), Blank(1, 1), Blank(1, 1) };
        var saver = background.GetComponent<StateSaverAndLoader>();
        saver.arrayOfObjectStateToSave = items;
        // The shelf, its points, every item and the box are listed as objects whose state the
        // saver stores and restores.
        saver.arrayOfAllObjects = shelf.arrayOfPoints.Prepend(shelf.transform).Concat(items.Select(i => i.transform)).Append(box.transform).ToList();
        saver.arrayOfPlacingObjectsToRefresh = new[] { shelf };
        saver.arrayOfGeneratorsObjects = new[] { box };
        saver.arrayOfSwitcherObjects = new[] { lamp };
        saver.arrayOfStateChangerObjects = new[] { sign };
        saver.arrayOfInteractableForInitStoringOrder = new[] { items[0].transform };
        Make("Back").AddComponent<BackButtonScript>().goToSceneName = "MainScene";
        Begin();
    }

    string State() => string.Join(" ", items.Select(i => $"{i.transform.parent?.name} {i.transform.localPosition} {i.transform.localScale.x:F2} {i.isAllowToDrag} {i.gameObject.activeSelf} {i.GetComponent<SpriteRenderer>().sortingLayerName}"))
        + $" {box.currentIndexToActive} {lamp.touchCount} {lamp.arrayOfToTurnOn[0].activeSelf} {sign.touchCount} {Array.IndexOf(sign.arrayOfSpritesToChangeWith, sign.GetComponent<SpriteRenderer>().sprite)} {Camera.main.transform.position.x}";

    string Dat => Path.Combine(Host.DataPath, "Test.dat");

    /// <summary>
    /// Each item's lowest sorting order, in item order.
    /// </summary>
    int[] Orders() => items.Select(i => i.GetLowesetSortingOrder()).ToArray();

    [Fact]
    public void ASceneLeftByTheBackKeyIsRestoredWhenBuiltAgain()
    {
        Build();
        // A drag across the empty background at (0, 2); the camera x it leaves behind is part of
        // State.
        Drag(new Vector3(0f, 2f), new Vector3(-2f, 2f));
        // Taps the box once, the lamp once and the sign twice.
        foreach (Component tapped in new Component[] { box, lamp, sign, sign }) Tap(tapped.transform.position);
        // The shelf is 4 wide at x 4 with 2 points, so the points lie at x 3 and 5; the apple is
        // dropped near the second one.
        Drag(items[0].transform.position, new Vector3(4.4f, 0.3f), 1f);
        string saved = State();

        // Escape must load MainScene and leave Test.dat written.
        Host.PressKey(KeyCode.Escape);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Dat));

        // Rebuilt from scratch in a fresh Test scene; after 1.5 s of loading, State must equal the
        // saved string.
        Host.Reset("Test");
        Build();
        Host.Run(1.5f);
        Assert.Equal(saved, State());
        // After loading, the two shelf items are at order 7 and the eggs at 901 and 1.
        Assert.Equal(new[] { 7, 7, 901, 1 }, Orders());
        Assert.False(CameraController.stop);
    }

    [Fact]
    public void WithNoFileSortingStartsFromHeightAndAFileOfAnotherTypeIsRefused()
    {
        Build();
        // With no save file the apple's order comes from its height, giving 850, while the shelved
        // pear takes 7 and is placed at the first point (3, 0) within half a second.
        Assert.Equal(new[] { 850, 7 }, Orders().Take(2));
        Host.Run(0.5f);
        Assert.Equal(new Vector3(3f, 0f), items[1].transform.position);

        // A file holding a serialized ArrayList must be refused with a message naming the type,
        // and leaving the scene must overwrite it with a MyLevelData.
        using (var file = File.Create(Dat))
            new BinaryFormatter().Serialize(file, new System.Collections.ArrayList());
        Host.Reset("Test");
        Build();
        Host.Run(1.5f);
        Assert.Contains("Unexpected type in save file: System.Collections.ArrayList", log.ToString());

        Host.PressKey(KeyCode.Escape);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        using (var file = File.OpenRead(Dat))
            Assert.IsType<MyLevelData>(new BinaryFormatter().Deserialize(file));
    }
}
