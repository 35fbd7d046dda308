// A short console example that does the engine's part: it builds a small scene in code (no scene
// file; meshes, fonts, textures and the material are blank placeholders), reads typed commands,
// runs the stand-in's frame loop and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static GameObject Place(float yaw, float distance, float height = 0)
{
    var go = new GameObject();
    go.transform.position = Quaternion.AngleAxis(yaw, Vector3.up) * new Vector3(0, height, distance);
    return go;
}

static T Add<T>(GameObject go) where T : Component => (T)go.AddComponent(typeof(T));

// The letter mesh table: a blank mesh for each of a-z and A-Z, so any other character has none.
var table = Add<TextLetterMeshThingo>(new GameObject());
table.mMeshes = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ"
    .Select(c => new LetterMeshInfo { c = c.ToString(), mesh = new Mesh() }).ToArray();
table.mMaterial = new Material();
table.mPhysicMaterial = new PhysicMaterial();

// The player stands at the origin looking along +z; its respawn point is 3 below it.
var playerObject = new GameObject();
var player = Add<Player>(playerObject);
Add<KeyCamera>(playerObject).mSensitivity = 1; // "turn X" turns by X degrees
Add<FPSWalker>(playerObject);
player.mAttacks = new AttackSet { attack = new[] { "", "Kick", "Punch", "" } };
player.mRespawn = Place(0, 0, -3);

// One story exchange, straight ahead.
var storyObject = Place(0, 4);
Add<TextMesh>(storyObject);
Add<BoxCollider>(storyObject);
Add<StoryText>(storyObject).mLineNumbers = new[] { 0, 1, 2, 3, 4, 5 };

// One item of each type, on the right.
for (var type = ItemType.secret; type < ItemType.count; type++)
{
    var itemObject = Place(30 + 30 * (int)type, 3);
    Add<BoxCollider>(itemObject);
    Add<Item>(itemObject).mType = type;
}

// One statue of each type, on the left: each stands on the ground, 3 below the eye, and is 4 tall.
string[] shown = { null, null, "The heater glows warm.", "The tower door is open." };
for (var type = StatueType.health; type <= StatueType.@lock; type++)
{
    var statueObject = Place(-30 - 30 * (int)type, 3, -3);
    var box = Add<BoxCollider>(statueObject);
    box.center = new Vector3(0, 2, 0);
    box.size = new Vector3(1, 4, 1);
    var statue = Add<Statue>(statueObject);
    statue.mType = type;
    if (type == StatueType.lightSwitch)
    {
        statue.mLight = Add<Light>(statueObject);
        statue.mLight.range = 20;
    }
    if (shown[(int)type] != null)
    {
        statue.mGameObject = Place(0, 50, 10);
        Add<TextMesh>(statue.mGameObject).text = shown[(int)type];
    }
}

// Enemy words on layer 12, 20 units out, behind, right, left and ahead; the last two teach.
(float yaw, string word, string teaches)[] enemies =
    { (180, "fog", ""), (90, "sun", "Shiver"), (-90, "icon", "Shadow"), (0, "DARKNESS", "Eclipse") };
foreach (var (yaw, word, teaches) in enemies)
{
    var enemyObject = Place(yaw, 20);
    enemyObject.layer = 12;
    var enemy = Add<TextEnemy>(enemyObject);
    enemy.mTextComponent = word;
    enemy.mAttackGained = teaches;
    enemy.mAttacks = new AttackSet { attack = new[] { "Chill", "Gloom", "", "" } };
}

Engine.Frame();
Show();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    float Number(int i, float fallback) =>
        words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : fallback;
    var frames = 1;
    switch (words[0])
    {
        case "click": Input.buttonDown = 0; break;
        case "press": GUI.pressed = line.Trim().Substring(5).Trim(); break;
        case "turn":
            Input.axes["Mouse X"] = Number(1, 0);
            Input.axes["Mouse Y"] = Number(2, 0);
            break;
        case "walk":
            Input.axes["Vertical"] = Number(1, 0);
            Input.axes["Horizontal"] = Number(2, 0);
            frames = (int)Number(3, 1);
            break;
        case "wait": frames = (int)Number(1, 1); break;
        default: Console.WriteLine("commands: click, press LABEL, turn X Y, walk FORWARD RIGHT [FRAMES], wait [FRAMES], quit"); continue;
    }
    for (var i = 0; i < frames; i++) Engine.Frame();
    Input.axes.Clear();
    Show();
}

static void Show()
{
    Console.WriteLine("----");
    foreach (var text in GUI.drawn.Where(t => !string.IsNullOrEmpty(t)))
        Console.WriteLine(text);
    foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
        if (mesh.text != "") Console.WriteLine("text: " + mesh.text);
    foreach (Light light in UnityEngine.Object.FindObjectsOfType(typeof(Light)))
        Console.WriteLine("light range: " + light.range);
}
