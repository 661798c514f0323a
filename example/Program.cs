// The start: does the host's part of Unity and no more. It builds the farm scene from the game's own
// classes as the scene file would (objects made inactive, components added, fields set as in the
// Inspector, then woken), plays as a player would and prints what the objects say.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

Host.DataPath = Path.Combine(Path.GetTempPath(), "farm-example");
if (Directory.Exists(Host.DataPath)) Directory.Delete(Host.DataPath, true);
Directory.CreateDirectory(Host.DataPath);
Host.Reset("Farm");

// Blank sprites stand in for the art: 100 pixels a unit.
Sprite Blank(float width, float height) =>
    Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100f);

var roots = new System.Collections.Generic.List<GameObject>();
GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
{
    var made = new GameObject(name);
    if (parent == null) roots.Add(made);
    made.SetActive(parent != null);
    made.transform.SetParent(parent);
    made.transform.position = new Vector3(x, y, 0f);
    return made;
}

var camera = Make("Main Camera");
camera.transform.position = new Vector3(0f, 0f, -10f);
camera.tag = "MainCamera";
camera.AddComponent<Camera>().orthographicSize = 5f;

var background = Make("Background");
background.AddComponent<SpriteRenderer>().sprite = Blank(40f, 10f);
background.AddComponent<MainScript>().bgTransform = background.transform;
background.GetComponent<ItemMover>().interactableLayer = LayerMask.GetMask("InteractableObject");

Make("EventSystem").AddComponent<EventSystem>();
Make("SoundManager").AddComponent<SoundManager>();
var characterBar = Make("CharacterBar");
characterBar.AddComponent<CharacterBarController>().characterPanel = Make("CharacterPanel", parent: characterBar.transform);

var ground = Make("Ground", 0f, -4f);
ground.tag = "Ground";
ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 2f);

var field = Make("Field", 4f, -2f);
field.AddComponent<BoxCollider2D>().size = new Vector2(4f, 2f);
var area = field.AddComponent<PlacingObjectData>();
area.arrayOfPoints = Enumerable.Range(0, 4).Select(i => Make("Point" + i, 2.6f + i * 0.9f, -2f, field.transform).transform).ToArray();
var farm = field.AddComponent<FarmManager>();
farm.arrayOfPlantsPrefabs = new[] { "Cabbage", "Carrot", "Corn", "Wheat" }.Select(plant =>
{
    var prefab = Make(plant);
    prefab.AddComponent<SpriteRenderer>().sprite = Blank(0.5f, 1f);
    return prefab;
}).ToArray();

var seed = Make("CarrotSeed", -3f, -3f);
seed.AddComponent<SpriteRenderer>().sprite = Blank(0.5f, 0.5f);
seed.AddComponent<BoxCollider2D>();
seed.AddComponent<Interactable>().arrayOfAreasToCollideWith = new Collider2D[] { field.GetComponent<BoxCollider2D>() };

Make("BackButton").AddComponent<BackButtonScript>().goToSceneName = "MainScene";

// Unity wakes the loaded scene; the plant prefabs stay inactive.
foreach (var root in roots.Except(farm.arrayOfPlantsPrefabs)) root.SetActive(true);
Host.Frame();

// The camera is at the origin, 108 pixels a unit on a 1920x1080 screen.
Vector2 ScreenPoint(Vector3 world) => new Vector2(960f + world.x * 108f, 540f + world.y * 108f);
var fieldPoint = area.arrayOfPoints[1];
Console.WriteLine($"A finger drags {seed.name} from {seed.transform.position} to the field at {fieldPoint.position}.");
Host.TouchDown(ScreenPoint(seed.transform.position));
Host.TouchMove(ScreenPoint(fieldPoint.position));
Host.TouchUp();
Host.Run(2f);

var plant = area.arrayOfPoints.SelectMany(p => Enumerable.Range(0, p.childCount).Select(p.GetChild)).FirstOrDefault();
Console.WriteLine($"The seed is back home at {seed.transform.position}, parent {seed.transform.parent?.name ?? "none"}.");
Console.WriteLine(plant == null ? "Nothing grew." : $"{plant.name} grew at {plant.parent.name} {plant.position}.");

Console.WriteLine("The back key is pressed.");
Host.PressKey(KeyCode.Escape);
Host.Frame();
string saved = Path.Combine(Host.DataPath, "Farm.dat");
Console.WriteLine($"Save file {saved}: {(File.Exists(saved) ? new FileInfo(saved).Length + " bytes" : "missing")}.");
Console.WriteLine($"Active scene: {SceneManager.GetActiveScene().name}.");
