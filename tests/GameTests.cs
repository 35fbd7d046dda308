using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds a small scene the way the game joins its scripts, then drives it through the
// stand-in's frame loop: the player stands at the origin looking along +z.
public class GameTests
{
    readonly Player player;

    public GameTests()
    {
        // xUnit makes a new instance for each test, but these lists are static, so without this
        // clearing the objects and held input of an earlier test would stay in play.
        GameObject.gScene.Clear();
        Input.axes.Clear();
        var table = Add<TextLetterMeshThingo>(new GameObject());
        // Only n, o, A and a get a mesh, so any other character in an enemy word, such as ! or ?,
        // has none; the last test relies on this.
        table.mMeshes = "noAa".Select(c => new LetterMeshInfo { c = c.ToString(), mesh = new Mesh() }).ToArray();
        var playerObject = new GameObject();
        player = Add<Player>(playerObject);
        Add<KeyCamera>(playerObject);
        Add<FPSWalker>(playerObject);
        player.mAttacks = new AttackSet();
    }

    static T Add<T>(GameObject go) where T : Component => (T)go.AddComponent(typeof(T));

    static GameObject Place(float x, float y, float z)
    {
        var go = new GameObject();
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static void Frames(int count)
    {
        for (var i = 0; i < count; i++) Engine.Frame();
    }

    static void Click()
    {
        // Frame puts buttonDown back to -1 at its end, so the click counts in this one frame only.
        Input.buttonDown = 0;
        Engine.Frame();
    }

    static void Press(params string[] labels)
    {
        foreach (var label in labels)
        {
            // Frame clears pressed after its OnGUI passes, so each label is pressed in one frame
            // only; a label that is not drawn in that frame matches no button.
            GUI.pressed = label;
            Engine.Frame();
        }
    }

    static void Hold(string axis, float value, int frames)
    {
        Input.axes[axis] = value;
        Frames(frames);
        // GetAxis keeps returning a set value, so the axis is cleared here to keep it out of later
        // frames.
        Input.axes.Clear();
    }

    static TextEnemy Enemy(string word, string teaches = "")
    {
        // Fifteen units straight ahead, so holding Vertical walks the player towards it at 0.12 a
        // frame (mSpeed 6 times the stub's fixed deltaTime of 0.02).
        var go = Place(0, 0, 15);
        go.layer = 12;
        var enemy = Add<TextEnemy>(go);
        enemy.mTextComponent = word;
        enemy.mAttackGained = teaches;
        enemy.mAttacks = new AttackSet { attack = new[] { "", "Chill", "", "" } };
        return enemy;
    }

    static void Weaken(TextEnemy enemy)
    {
        // At 10 health per letter, one Confusion, which holds both n and o and so hits each for
        // 20, kills every letter of "no" in a single turn.
        foreach (TextLetter l in enemy.GetLetters()) l.mHealth = 10;
    }

    [Fact]
    public void StoryExchangeTypesLinesAndHandsBackReplies()
    {
        var storyObject = Place(0, 0, 3);
        var mesh = Add<TextMesh>(storyObject);
        Add<BoxCollider>(storyObject);
        var story = Add<StoryText>(storyObject);
        story.mLineNumbers = new[] { 0, 1, 2, 3 };
        story.mReverseTrigger = new GameObject();

        Frames(40);
        Assert.Equal(StoryText.gStrings[0], mesh.text);
        Assert.Contains("Click to talk", GUI.drawn);
        Assert.False(story.mReverseTrigger.active);
        Click();
        Frames(40);
        Assert.Contains(StoryText.gStrings[1], GUI.drawn);
        Click();
        Frames(40);
        Assert.Equal(StoryText.gStrings[2], mesh.text);
        Click();
        Frames(60);
        Assert.Contains(StoryText.gStrings[3], GUI.drawn);
        // The stub's bool conversion is false for a destroyed object, so this checks that the
        // StoryText was destroyed once the exchange ended.
        Assert.False(story);
        Assert.True(story.mReverseTrigger.active);

        // A last line of its own is typed out in full: a click while it types is ignored.
        var single = Add<StoryText>(storyObject = Place(0, 0, 3));
        Add<TextMesh>(storyObject);
        Add<BoxCollider>(storyObject);
        single.mLineNumbers = new[] { 4 };
        // The click after 12 frames lands while the line is still being typed, so the exchange
        // must still exist a frame later.
        Frames(12);
        Click();
        Frames(1);
        Assert.True(single);
        Frames(30);
        Click();
        Frames(1);
        Assert.False(single);
    }

    [Fact]
    public void PickingUpAnItemCountsItAndShowsItsTrigger()
    {
        var itemObject = Place(0, 0, 3);
        Add<BoxCollider>(itemObject);
        var item = Add<Item>(itemObject);
        item.mTrigger = new GameObject { active = false };

        Frames(1);
        Click();
        Assert.Equal(1, player.mInventory[(int)ItemType.secret]);
        Assert.True(item.mTrigger.active);
        Assert.Contains("You picked up a secret. 1/14", GUI.drawn);
        Frames(1);
        Assert.False(item);
    }

    [Fact]
    public void StatuesHealSwitchTheLightHeatAndUnlock()
    {
        // One statue on each side, reached by turning 90 degrees (30 on "Mouse X") at a time.
        var statues = Enumerable.Range(0, 4).Select(i =>
        {
            // Statue i stands 3 units away at +z, +x, -z and -x in turn, and its type is the
            // StatueType with value i.
            var go = Place(new[] { 0, 3, 0, -3 }[i], 0, new[] { 3, 0, -3, 0 }[i]);
            Add<BoxCollider>(go);
            var statue = Add<Statue>(go);
            statue.mType = (StatueType)i;
            statue.mGameObject = new GameObject();
            return statue;
        }).ToArray();
        statues[0].mCharge = 30;
        statues[1].mLight = Add<Light>(statues[1].gameObject);
        player.mHealth = 50;
        Frames(1);

        Click();
        Assert.Equal(80, player.mHealth);
        Assert.Contains("30 health was restored by the medicine cabinet.", GUI.drawn);
        Assert.Same(statues[0].gameObject, player.mRespawn);

        // Thirty on Mouse X times KeyCamera's default mSensitivity of 3 is a 90 degree turn, from
        // facing +z to facing +x, where statue 1 stands.
        Hold("Mouse X", 30, 1);
        Assert.Equal(1, statues[1].mLight.range);
        Click();
        Assert.Equal(10, statues[1].mLight.range);
        Click();
        Assert.Equal(1, statues[1].mLight.range);

        Hold("Mouse X", 30, 1);
        Click();
        Assert.False(statues[2].mGameObject.active);
        player.mInventory[(int)ItemType.heaterComponent] = 1;
        Click();
        Assert.True(statues[2].mGameObject.active);
        Assert.Equal(0, player.mInventory[(int)ItemType.heaterComponent]);

        Hold("Mouse X", 30, 1);
        player.mInventory[(int)ItemType.key] = 1;
        Click();
        Assert.True(player.mWin);
        Assert.True(statues[3].mGameObject.active);
        Assert.False(player.CanMove());
    }

    [Fact]
    public void WalkingIntoReachStartsABattleWonWithAttacksAndItems()
    {
        var enemy = Enemy("no");
        // Forty frames at 0.12 would carry the player 4.8 units; the battle is expected to begin
        // within them, with the player turned to the enemy's centre, which a near-zero cross
        // product of the two directions shows.
        Hold("Vertical", 1, 40);
        Assert.True(player.mInBattle);
        var toCentre = enemy.GetCentre() - player.transform.position;
        Assert.True(Vector3.Cross(player.transform.forward, toCentre.normalized).magnitude < 0.001f);
        player.mInventory[(int)ItemType.health] = 1;
        player.mInventory[(int)ItemType.damageBoost] = 1;
        Assert.Contains("[Flee]", GUI.drawn);
        // At full health the pack is kept and the turn is not taken.
        Press("Item", "Health (1)");
        Assert.Equal(1, player.mInventory[(int)ItemType.health]);
        // From full health the boost is an item turn, so both letters hit for 1 and health falls
        // to 98; the pack then heals to 100 and its enemy turn takes 2 again, leaving 98 with both
        // items spent.
        Press("Back", "Item", "Damage boost (1)", "Continue", "Item", "Health (1)", "Continue");
        Assert.Equal(98, player.mHealth);
        Assert.Equal(0, player.mInventory.Sum());
        // "Confusion" holds n and o: 40 with the boost, then 20 at a time, each letter hitting back for 1.
        while (player.mInBattle) Press("Attack", "Confusion", "Continue");
        Assert.True(enemy.AllDead());
        // The boosted Confusion leaves each letter at 60, then 40, 20 and 0; the first three turns
        // each cost 2 health and the last kills both letters before they hit, so 98 - 6 = 92.
        Assert.Equal(92, player.mHealth);
        Assert.True(player.CanMove());
    }

    [Fact]
    public void FleeingTakesTheLastStepBackAndGivesAGrace()
    {
        Enemy("no", "Shiver");
        Hold("Vertical", 1, 40);
        var reached = player.transform.position.z;

        Press("Flee");
        Assert.False(player.mInBattle);
        // The expected 0.12 is exactly one FPSWalker step: mSpeed 6 times the stub's fixed
        // deltaTime of 0.02.
        Assert.Equal(reached - 0.12f, player.transform.position.z, 3);
        Assert.DoesNotContain("Shiver", player.mAttacks.attack);
        // One step walks back to where the battle began, so only the grace keeps it from starting
        // again; no battle is expected for these 141 frames and one within the next 15.
        Hold("Vertical", 1, 1);
        Frames(140);
        Assert.False(player.mInBattle);
        Frames(15);
        Assert.True(player.mInBattle);
    }

    [Fact]
    public void DyingShowsTheRespawnThatRestoresHealthAndTheEnemy()
    {
        var enemy = Enemy("no");
        player.mRespawn = Place(0, -3, 10);
        Hold("Vertical", 1, 40);

        foreach (var respawnHealth in new[] { 60, 70 })
        {
            // At 2 health one Confusion turn is enough to die: both letters of "no" survive a hit
            // of 20 and each hits back for 1.
            player.mHealth = 2;
            Press("Attack", "Confusion");
            Assert.True(player.mDead);
            Assert.False(player.mInBattle);
            Assert.Contains("You died!", GUI.drawn);
            // The label must match the respawn button's whole text, since the stub's Button
            // compares the full string with pressed.
            Press("Click to respawn at the last health fountain.");
            Frames(1);
            Assert.Equal(respawnHealth, player.mHealth);
            Assert.Equal(10, player.transform.position.z);
            foreach (TextLetter l in enemy.GetLetters()) Assert.Equal(100, l.mHealth);
            Assert.True(player.mInBattle);
        }
    }

    [Fact]
    public void WinningLearnsTheAttackIntoAFreeSlotThenByReplacing()
    {
        var enemy = Enemy("no", "Shiver");
        player.mAttacks.attack = new[] { "", "Kick", "Punch", "" };
        Hold("Vertical", 1, 40);
        Weaken(enemy);
        Press("Attack", "Confusion", "Continue");
        Assert.Equal("Shiver", player.mAttacks.attack[3]);

        enemy.Reset();
        Frames(1);
        Weaken(enemy);
        Press("Attack", "Confusion", "Continue");
        // The second win comes with every slot filled, so the player must pick one to replace;
        // choosing Kick puts Shiver into slot 1.
        Assert.Contains("Which Attack do you want to replace?", GUI.drawn);
        Assert.False(player.CanMove());
        Press("Kick");
        Assert.Equal(new[] { "Confusion", "Shiver", "Punch", "Shiver" }, player.mAttacks.attack);
        Assert.True(player.CanMove());
    }

    [Fact]
    public void DamageAndHealKeepTheirBounds()
    {
        // A fresh creature is expected at 100 health; Heal and Damage return true only when health
        // rises or the creature is dead, and health is expected to stay within 0 to 100.
        var creature = Add<RPGCreature>(new GameObject());
        Assert.False(creature.Heal(10));
        Assert.False(creature.Damage(5));
        Assert.True(creature.Heal(20));
        Assert.Equal(100, creature.mHealth);
        Assert.True(creature.Damage(100));
        Assert.True(creature.mDead);
        Assert.True(creature.Damage(5));
        Assert.Equal(0, creature.mHealth);
    }

    [Fact]
    public void CapitalsTakeAThirdAndLettersWithoutAMeshStartDead()
    {
        var enemy = Enemy("Aa!");
        var blank = Enemy("!?");
        Frames(1);
        var letters = enemy.GetLetters().Cast<TextLetter>().ToArray();

        // Capital A loses a third of each hit: 30 becomes 10, taking it from 100 to 90, and 2
        // becomes nothing, so it keeps 90; lowercase a loses the full 30.
        letters[0].Damage(30);
        letters[1].Damage(30);
        Assert.Equal(new[] { 90, 70 }, new[] { letters[0].mHealth, letters[1].mHealth });
        letters[0].Damage(2);
        Assert.Equal(90, letters[0].mHealth);
        letters[0].Heal(30);
        Assert.Equal(100, letters[0].mHealth);
        // The character ! has no mesh in the table, so letter 2 is dead from the start, and "!?"
        // has no living letter at all.
        Assert.True(letters[2].mDead);
        Assert.True(blank.AllDead());
        Assert.False(enemy.AllDead());
    }
}
