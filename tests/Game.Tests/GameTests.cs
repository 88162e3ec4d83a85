/*
 * Each test gets a fresh level 1 with the in-memory preferences emptied and console output
 * captured. It moves either a whole key at a time through Scenes.Play or frame by frame. It then
 * checks positions, node links, component states, saved preferences or the printed device log.
 * Tests that need saved progress set it before reloading the scene.
 */
using System;
using System.IO;
using System.Linq;
using BRAVARO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's level through the stand-in's frame loop, as a player would.
/// </summary>
public class GameTests
{
    private readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Every print from the stub devices and the scripts lands in log, which the Contains
        // checks search.
        Console.SetOut(log);
        // Empties the preferences in memory and leaves them non-null, so a preference file written
        // by an earlier run is never read back into this test.
        PlayerPrefs.DeleteAll();
        Scenes.LoadLevel();
        Engine.Step();
    }

    /// <summary>
    /// Looked up on each use; after a reload the cached controller is destroyed, compares equal to
    /// null, and the new one is found.
    /// </summary>
    private static GameController Controller => MonoSingleton<GameController>.GetInstance();
    private static LevelManager Level => UnityEngine.Object.FindObjectOfType<LevelManager>();
    private static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    private static void Play(params KeyCode[] keys) => Array.ForEach(keys, Scenes.Play);

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step();
    }

    [Fact]
    public void ArrowKeyMovesEachPlayerThatHasALinkThatWay()
    {
        Engine.Press(LeftArrow);
        Engine.Step();
        var player2 = Find<Player>("Player2");
        // One frame moves Player2 4 × 0.02 = 0.08 of a unit, to x = 3.92; four decimal places
        // allow for float rounding.
        Assert.Equal(4f - 4f * Time.deltaTime, player2.CurrentPosition.x, 4);
        Frames(30);
        Assert.True(player2.CurrentPosition == new Vector3(3, 0, 0));
        Assert.Equal("Node(3,0)", player2.CurrentNode.name);
        Assert.True(Find<Player>("Player1").CurrentPosition == new Vector3(0, 0, 0));
        Assert.Contains("Player2: Animator.SetTrigger IsIdle", log.ToString());
    }

    [Fact]
    public void OnlyAKeyThatMovesSomeoneCountsATurnAndNoneIsTakenMidMove()
    {
        // No node lies above (0,0) or (4,0), so Up moves nobody and no turn is counted: zero turns
        // still meets a count of 0.
        Play(UpArrow);
        Assert.True(Controller.WasOptimalPathFound(0));
        // The second Left arrives while Player2 is moving and is ignored, so one turn is counted:
        // it fails a count of 0 and meets 1.
        Engine.Press(LeftArrow);
        Engine.Step();
        Engine.Press(LeftArrow);
        Engine.Step();
        Frames(30);
        Assert.Equal("Node(3,0)", Find<Player>("Player2").CurrentNode.name);
        Assert.False(Controller.WasOptimalPathFound(0));
        Assert.True(Controller.WasOptimalPathFound(1));
        Play(LeftArrow);
        Assert.Equal("Node(2,0)", Find<Player>("Player2").CurrentNode.name);
    }

    [Fact]
    public void WalkingIntoTheEnemyLoses()
    {
        // Player1 goes to (1,0), (2,0) and down onto the enemy at (2,-1); Player2 reaches (5,0) on
        // the first Right and has no link for the other two keys.
        Play(RightArrow, RightArrow, DownArrow);
        Assert.Null(GameObject.Find("Player1"));
        Assert.Single(Controller.m_players);
        Assert.True(Level.m_lossScreen.activeSelf);
        Assert.False(Level.m_winScreen.activeSelf);
    }

    [Fact]
    public void PlayersMeetingWin()
    {
        // Player2 steps from (4,0) to (0,0), where Player1 has stayed for lack of a left link, in
        // four turns.
        Play(LeftArrow, LeftArrow, LeftArrow, LeftArrow);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Player>());
        Assert.True(Level.m_winScreen.activeSelf);
    }

    [Fact]
    public void PlayerHidesInTheBoxAndShowsAgainOnLeaving()
    {
        // Player1 reaches (2,0) and goes up into the box at (2,1), while Player2 stands on the
        // plate at (5,0).
        Play(RightArrow, RightArrow, UpArrow);
        var player1 = GameObject.Find("Player1");
        Assert.False(player1.GetComponent<SpriteRenderer>().enabled);
        Assert.False(player1.GetComponent<BoxCollider2D>().enabled);
        Assert.True(Find<GlowController>("Box").enabled);
        Assert.Contains("Box: AudioSource.Play", log.ToString());
        Assert.Contains("Box: Animator.Play ANI_Cardboard_Box_Open", log.ToString());
        Assert.False(Level.m_winScreen.activeSelf);
        Play(DownArrow);
        Assert.True(player1.GetComponent<SpriteRenderer>().enabled);
        Assert.False(Find<GlowController>("Box").enabled);
        Assert.Contains("Box: Animator.Play ANI_Cardboard_Box_Close", log.ToString());
    }

    [Fact]
    public void BothPlayersHidingInTheBoxWin()
    {
        // Player1 waits in the box at (2,1), which has no left link, while Player2 walks from
        // (5,0) to (2,0) and up into the same box.
        Play(RightArrow, RightArrow, UpArrow, LeftArrow, LeftArrow, LeftArrow, UpArrow);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Player>().Length);
        Assert.True(Level.m_winScreen.activeSelf);
    }

    [Fact]
    public void GlowPulsesWhileEnabled()
    {
        var glow = Find<GlowController>("Box");
        var material = Find<SpriteRenderer>("Box").material;
        // The stub's enabled setter sends OnEnable at once on a woken object, so the thickness is
        // set before any frame.
        glow.enabled = true;
        Assert.Equal(1f, material.GetFloat("_Thickness"));
        for (int i = 0; i < 50; i++)
        {
            Engine.Step();
            Assert.InRange(material.GetFloat("_Thickness"), 2f, 4f);
        }
        glow.enabled = false;
        Assert.Equal(0f, material.GetFloat("_Thickness"));
    }

    [Fact]
    public void TouchingTheNipCollectsIt()
    {
        Play(DownArrow);
        Assert.False(Find<SpriteRenderer>("Nip").enabled);
        Assert.False(Find<BoxCollider2D>("Nip").enabled);
        Assert.Contains("Player1: AudioSource.PlayOneShot NipCollect", log.ToString());
        Assert.True(Controller.WasNipCollected());
    }

    [Fact]
    public void PressurePlateBridgesTheWaterWhileHeld()
    {
        var below = Find<NodeConnection>("Node(1,0)");
        var above = Find<NodeConnection>("Node(1,2)");
        Play(RightArrow);
        Assert.Same(above.transform, below.Up);
        Assert.False(Find<BoxCollider2D>("Water").enabled);
        Assert.False(Find<ParticleSystem>("Water").isPlaying);
        Play(UpArrow);
        Assert.Equal("Node(1,2)", Find<Player>("Player1").CurrentNode.name);
        // Player1 comes back down to (1,0); then Left takes Player1 to (0,0) and Player2 off the
        // plate to (4,0).
        Play(DownArrow, LeftArrow);
        Assert.Null(below.Up);
        Assert.Null(above.Down);
        Assert.True(Find<BoxCollider2D>("Water").enabled);
        Assert.True(Find<ParticleSystem>("Water").isPlaying);
        Assert.Contains("PressurePlate: AudioSource.PlayOneShot WaterOn", log.ToString());
    }

    [Fact]
    public void TutorialTextShowsWhenAPlayerReachesItsNode()
    {
        // Find sees only active objects, so null means the text is hidden after the first frame.
        Assert.Null(GameObject.Find("TutorialText"));
        Play(RightArrow);
        Assert.NotNull(GameObject.Find("TutorialText"));
    }

    [Fact]
    public void InvisibleObstacleKeepsOnlyItsCollider()
    {
        Assert.False(Find<SpriteRenderer>("InvisibleObstacle").enabled);
        Assert.True(Find<BoxCollider2D>("InvisibleObstacle").enabled);
    }

    [Fact]
    public void WinScreenSavesProgressAndShowsWhatWasEarned()
    {
        // Four turns meet optimalPathCount 4 and no nip is touched; the 200 frames let the win
        // screen's routines run out. The keys end in 1, the level's build index.
        Play(LeftArrow, LeftArrow, LeftArrow, LeftArrow);
        Frames(200);
        var win = Level.m_winScreen.GetComponent<WinScreenController>();
        Assert.Equal(new[] { 1, 1, 0 }, new[] { "LevelComplete1", "OptimalTurns1", "CatNipCollected1" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("4", win.optimalPathCountText.text);
        Assert.All(win.panelGos, panel => Assert.InRange(panel.transform.eulerAngles.z, 0f, 1f));
        Assert.Equal(new[] { true, true, false }, win.completeIcons.Select(icon => icon.activeSelf));
        Assert.True(win.completeIcons[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.True(win.completeIcons[1].GetComponent<ParticleSystem>().isPlaying);
        // Shown again, the panels start hidden once more.
        win.gameObject.SetActive(false);
        win.gameObject.SetActive(true);
        Assert.Equal(180f, win.panelGos[0].transform.eulerAngles.z);
    }

    [Fact]
    public void WinScreenSparklesOnlyNewAchievementsAndLeavesOutCatnipInALevelWithout()
    {
        PlayerPrefs.SetInt("LevelComplete1", 1);
        PlayerPrefs.SetInt("OptimalTurns1", 1);
        Scenes.LoadLevel();
        // Set after the reload, since LoadLevel makes a new manager with it true.
        Level.HasCatNipInLevel = false;
        // Down and Up take Player1 over the nip and back, so with the four Lefts the win takes six
        // turns, over the optimal 4, yet the icons already earned still show, without sparkles.
        Play(DownArrow, UpArrow, LeftArrow, LeftArrow, LeftArrow, LeftArrow);
        Frames(200);
        var win = Level.m_winScreen.GetComponent<WinScreenController>();
        Assert.Equal(new[] { true, true, false }, win.completeIcons.Select(icon => icon.activeSelf));
        Assert.DoesNotContain(win.completeIcons, icon => icon.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(180f, win.panelGos[2].transform.eulerAngles.z);
    }

    [Fact]
    public void LevelSelectColoursOneFootprintPerSavedAchievement()
    {
        PlayerPrefs.SetInt("LevelComplete1", 1);
        PlayerPrefs.SetInt("CatNipCollected1", 1);
        Scenes.LoadLevelSelect();
        Engine.Step();
        var colours = Enumerable.Range(0, 3).Select(i => Find<Image>("Footprint" + i).color);
        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.white }, colours);
    }

    [Fact]
    public void TestPrintsOnMouseEnter()
    {
        GameObject.Find("Test").SendMessage("OnMouseEnter");
        Assert.Contains("MouseEnter", log.ToString());
    }

    private class OneOf : Singleton<OneOf>
    {
        private OneOf() { }
    }

    private class Public : Singleton<Public>
    {
        public Public() { }
    }

    [Fact]
    public void SingletonMakesOneInstanceThroughANonPublicConstructorOnly()
    {
        Assert.NotNull(OneOf.GetInstance());
        Assert.Same(OneOf.GetInstance(), OneOf.GetInstance());
        // Assert.Throws needs this exact type, not a subclass of Exception.
        Assert.Throws<Exception>(() => Public.GetInstance());
    }
}
