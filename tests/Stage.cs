// Builds scenes of the game's classes the way Unity loads them (made inactive, fields set as in the
// Inspector, then woken) and plays them with a player's touches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Stage : IDisposable
{
    readonly List<GameObject> roots = new List<GameObject>();
    protected GameObject background, ground;

    protected Stage()
    {
        Host.DataPath = Directory.CreateTempSubdirectory().FullName;
        Host.Reset("Test");
        CameraController.stop = false;
    }

    public void Dispose() => Host.Reset();

    protected static UnityEngine.Sprite Blank(float width, float height) =>
        UnityEngine.Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100f);

    /// <summary>A root made here stays inactive until Begin.</summary>
    protected GameObject Make(string name, float x = 0f, float y = 0f, Transform parent = null)
    {
        var made = new GameObject(name);
        if (parent == null)
        {
            made.SetActive(false);
            roots.Add(made);
        }
        made.transform.SetParent(parent);
        made.transform.position = new Vector3(x, y, 0f);
        return made;
    }

    protected GameObject Sprite(string name, float x, float y, float size = 0.5f, Transform parent = null)
    {
        var made = Make(name, x, y, parent);
        made.AddComponent<SpriteRenderer>().sprite = Blank(size, size);
        return made;
    }

    /// <summary>Camera at the origin, a 40x10 background with MainScript, an EventSystem, a
    /// SoundManager, the character bar and a Ground along the bottom.</summary>
    protected MainScript World()
    {
        var camera = Make("Main Camera");
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        background = Make("Background");
        background.AddComponent<SpriteRenderer>().sprite = Blank(40f, 10f);
        var main = background.AddComponent<MainScript>();
        main.bgTransform = background.transform;
        background.GetComponent<ItemMover>().interactableLayer = LayerMask.GetMask("InteractableObject");
        Make("EventSystem").AddComponent<EventSystem>();
        Make("Sound").AddComponent<SoundManager>();
        var bar = Make("CharacterBar");
        bar.AddComponent<CharacterBarController>().characterPanel = Make("Panel", parent: bar.transform);
        ground = Make("Ground", 0f, -4f);
        ground.tag = "Ground";
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 2f);
        return main;
    }

    /// <summary>A draggable item that may drop into the given areas.</summary>
    protected Interactable Item(string name, float x, float y, params Collider2D[] areas)
    {
        var item = Sprite(name, x, y).AddComponent<BoxCollider2D>().gameObject.AddComponent<Interactable>();
        item.arrayOfAreasToCollideWith = areas;
        return item;
    }

    /// <summary>A width x 2 area with its points spread along its middle.</summary>
    protected PlacingObjectData Area(string name, float x, float y, float width, int points)
    {
        var area = Make(name, x, y);
        area.AddComponent<BoxCollider2D>().size = new Vector2(width, 2f);
        var data = area.AddComponent<PlacingObjectData>();
        data.arrayOfPoints = Enumerable.Range(0, points)
            .Select(i => Make("Point" + i, x - width / 2f + width * (i + 0.5f) / points, y, area.transform).transform).ToArray();
        return data;
    }

    /// <summary>Wakes what was made and runs the first frame.</summary>
    protected void Begin()
    {
        foreach (var root in roots) root.SetActive(true);
        roots.Clear();
        Host.Frame();
    }

    protected static Vector2 At(Vector3 world)
    {
        var camera = Camera.main;
        float unit = Screen.height / (2f * camera.orthographicSize);
        return new Vector2(Screen.width / 2f + (world.x - camera.transform.position.x) * unit, Screen.height / 2f + (world.y - camera.transform.position.y) * unit);
    }

    protected static void Drag(Vector3 from, Vector3 to, float settle = 0.5f)
    {
        Host.TouchDown(At(from));
        Host.TouchMove(At(to));
        Host.TouchUp();
        Host.Run(settle);
    }

    protected static void Tap(Vector3 world)
    {
        Host.TouchDown(At(world));
        Host.TouchUp();
    }
}
