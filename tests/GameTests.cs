/*
 * Plays the game through the example host and checks the results. Each test runs on a fresh
 * instance, whose constructor points the data path at a new empty folder and calls Game.Start,
 * which clears the engine and lays out the settings screen. Play feeds typed lines to Game.Step
 * and returns the last screen. The assertions then read the engine's objects through the same tag
 * searches the game uses. Engine, Input, Time and Cursor are static, so each test relies on
 * Game.Start to rebuild the scene before it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the game as the example does: the example's scene layouts, typed lines, the stand-in's frames.
public class GameTests
{
    /// <summary>
    /// CreateTempSubdirectory makes a new empty folder for each test instance, so files saved in
    /// one test never reach another.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        // Application.persistentDataPath reads this variable each time it is used, so setting it
        // before Start sends every save and load to the test's folder.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        Game.Start();
    }

    /// <summary>
    /// Returns only the screen of the last line, or null when no lines are given.
    /// </summary>
    static string Play(params string[] lines)
    {
        string screen = null;
        foreach (var line in lines)
            screen = Game.Step(line);
        return screen;
    }

    /// <summary>
    /// Gives null when nothing active has the tag, so the Player property only works once a level
    /// is laid out.
    /// </summary>
    static GameObject First(string tag) => GameObject.FindGameObjectWithTag(tag);
    static Player Player => First("Player").GetComponent<Player>();
    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    [Fact]
    public void SettingsScreenCyclesDifficultyAndTogglesMusicSfxAndTutorial()
    {
        // Five clicks end back on Easy, the value Continue saves when nothing was clicked.
        foreach (var difficulty in new[] { "Medium", "Hard", "Extreme", "Mr.White", "Easy" })
            Assert.Contains("Difficulty: " + difficulty, Play("click Difficulty"));
        foreach (var (button, off, on) in new[] { ("Music", "Music: OFF", "Music: ON"), ("SFX", "SFX: OFF", "SFX: ON"), ("Tutorial", "Tutorial Disabled", "Tutorial Enabled") })
        {
            Assert.Contains(off, Play("click " + button));
            Assert.Contains(on, Play("click " + button));
        }
    }

    [Fact]
    public void ContinueSavesSettingsAndOpensTutorialOrLevelOne()
    {
        Assert.StartsWith("[Tutorial]", Play("click Continue"));
        Assert.Equal("Easy\r\nTrue\r\nTrue\r\n", File.ReadAllText(folder + "/Settings.json"));
        // A second Start reloads the settings screen, but the folder keeps the first half's
        // Settings.json.
        Game.Start();
        Assert.StartsWith("[LevelOne]", Play("click Tutorial", "click Continue"));
    }

    [Fact]
    public void HudShowsTheSavedSettings()
    {
        Assert.Contains("| Difficulty: Hard | Music: OFF | SFX: OFF", Play("click Difficulty", "click Difficulty", "click Music", "click SFX", "click Continue"));
    }

    [Fact]
    public void SpawnerAddsEnemiesAtTheDifficultysPaceAndNotWhilePaused()
    {
        Play("click Difficulty", "click Difficulty", "click Difficulty", "click Difficulty", "click Continue", "frames 240");
        Assert.Equal(1, Count("Enemy"));
        Play("frames 10");
        Assert.Equal(2, Count("Enemy"));
        // The "esc" line pauses, then 600 paused frames add no enemy, though unpaused the spawn
        // came within 10 frames.
        Play("esc", "frames 600");
        Assert.Equal(2, Count("Enemy"));
    }

    [Fact]
    public void EnemyChasesThePlayerAndNotWhilePaused()
    {
        Play("click Continue");
        var enemy = First("Enemy").transform;
        var before = enemy.position;
        Play("");
        // Starting at z = 30 with the player at the origin, one frame moves the enemy 0.02 toward
        // the player, and it turns to face -z.
        Assert.Equal(before.z - 0.02f, enemy.position.z, 4);
        Assert.True(enemy.forward.z < -0.99f);
        Play("esc");
        var paused = enemy.position;
        Play("frames 5");
        Assert.Equal(paused, enemy.position);
    }

    [Fact]
    public void PlayerMovesAlongItsFacingTurnsWithTheMouseAndJumpsOnlyWhenGrounded()
    {
        // A "w" line gives Vertical 1 for a single frame, which moves the player 0.1 along its
        // facing. After "turn 20", that facing is +x.
        Play("click Continue", "w");
        Assert.Equal(0.1f, Player.transform.position.z, 4);
        Play("turn 20", "w");
        Assert.Equal(1f, Player.transform.forward.x, 4);
        Assert.Equal(0.1f, Player.transform.position.x, 4);
        // A space before any ground contact, and one after touching the Enemy, leave vertical
        // velocity at 0. Ground followed by two spaces gives exactly 8, so the second jump adds
        // nothing.
        Play("space", "touch Ground", "touch Enemy", "space");
        Assert.Equal(0f, Player.GetComponent<Rigidbody>().velocity.y);
        Play("touch Ground", "space", "space");
        Assert.Equal(8f, Player.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void BulletsFlyForwardOnlyWhileNotPausedAndDropACoinAboveTheEnemyTheyHit()
    {
        // The second "fire" finds button 0 already held in the frame before (NextFrame copied it),
        // so GetMouseButtonDown is false and only one bullet appears.
        Play("click Continue", "fire", "fire");
        Assert.Equal(1, Count("Bullet"));
        var bullet = First("Bullet").transform;
        Play("frames 2");
        Assert.Equal(new Vector3(0, 0, 6), bullet.position);
        Play("touch Bullet Ground");
        Assert.Equal(0, Count("Coin"));
        var hit = bullet.position;
        Play("touch Bullet Enemy");
        Assert.Equal(0, Count("Enemy"));
        Assert.Equal(hit + new Vector3(0, 4, 0), First("Coin").transform.position);
        // This fire is a fresh press, since the "esc" frame held no button, yet the paused game
        // still makes no bullet.
        Play("esc", "fire");
        Assert.Equal(1, Count("Bullet"));
        Play("esc", "frames 245");
        Assert.Equal(0, Count("Bullet"));
    }

    [Fact]
    public void EnemyTouchTakesOneHealthPointAndTheEnderLeadsToGameOver()
    {
        Play("click Continue", "touch Enemy");
        Assert.Equal(4, Player.totalHealth);
        Assert.Equal(4f, Player.healthBar.value);
        // GameOver is laid out with no objects, so its whole screen is just its name.
        Assert.Equal("[GameOver]", Play("touch Ender"));
    }

    [Fact]
    public void TouchingACoinCountsItAndGrowsTheScaleMeObject()
    {
        Play("click Continue", "fire", "touch Bullet Enemy", "touch Coin");
        Assert.Equal(0, Count("Coin"));
        Assert.Equal(1, Player.coinsCollected);
        Assert.Equal(new Vector3(2, 2, 2), First("ScaleMe").transform.localScale);
    }

    [Fact]
    public void EscapePausesAndResumesAndTheMenuButtonsShowWhatTheyShould()
    {
        Play("click Continue");
        Assert.Contains("| Paused [Resume] [Save] [Load] [Controls] [Main Menu]", Play("esc"));
        Assert.Equal((0f, CursorLockMode.None), (Time.timeScale, Cursor.lockState));
        Assert.DoesNotContain("Paused", Play("esc"));
        Assert.Equal((1f, CursorLockMode.Locked), (Time.timeScale, Cursor.lockState));
        Assert.EndsWith("Escape pauses [Back]", Play("esc", "click Controls").Split('\n')[0]);
        Assert.EndsWith("| Paused [Resume] [Save] [Load] [Controls] [Main Menu]", Play("click Back").Split('\n')[0]);
        Assert.DoesNotContain("Paused", Play("click Resume"));
        Assert.Equal((1f, CursorLockMode.Locked), (Time.timeScale, Cursor.lockState));
    }

    [Fact]
    public void LoadBringsBackWhatSaveWrote()
    {
        // Saving twice under the fixed name "Save" is what appends the name twice to Names.json.
        Play("click Difficulty", "click Difficulty", "click Difficulty", "click Difficulty", "click Continue", "frames 250",
            "fire", "touch Bullet Enemy", "touch Coin", "w turn 10", "touch Enemy", "touch Ground", "esc", "click Save", "click Save");
        var (position, rotation, enemy) = (Player.transform.position, Player.transform.rotation, First("Enemy").transform.position);
        Assert.Equal("Save Save ", File.ReadAllText(folder + "/Names.json"));
        // Start only clears the engine and leaves the folder untouched, so Load in the fresh level
        // reads what was saved above.
        Game.Start();
        Play("click Continue", "esc", "click Load");
        Assert.Equal(position, Player.transform.position);
        Assert.Equal(rotation, Player.transform.rotation);
        Assert.Equal(4f, Player.healthBar.value);
        Assert.True(Player.isGrounded);
        Assert.Equal(new Vector3(2, 2, 2), First("ScaleMe").transform.localScale);
        Assert.Equal(new[] { enemy }, GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.transform.position));
    }

    [Fact]
    public void HarmlessMistakesChangeNothing()
    {
        Play("click Continue");
        // The rejected line runs no frame and clears the "w", and the empty line then runs a frame
        // with no input, so the player stays at the origin.
        Assert.Equal(Game.help, Play("w nonsense"));
        // Resume is hidden while the game isn't paused, so the click search finds no button.
        Assert.StartsWith("No button", Play("click Resume"));
        Play("");
        Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }
}
