/*
 * Resets the engine through a scene load, then builds that scene's objects from code at whole
 * coordinates and sets the fields the scripts read. Nothing built here has had Awake, OnEnable or
 * Start yet; those arrive on the caller's next Engine.Step. Play drives one move through the frame
 * loop. It presses a key and steps until no player has moved for three frames, so callers see the
 * settled state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRAVARO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as the engine would load them, and plays a move.
/// Level 1, nodes at whole coordinates (Player1 starts at 0,0 and Player2 at 4,0):
///   (1,2)            above the water at (1,1), reached only while the plate is pressed
///   (2,1)            the box
///   (0,0)-(1,0)-(2,0)-(3,0)-(4,0)-(5,0)   the tutorial at (1,0), the pressure plate at (5,0)
///   (0,-1) (2,-1)    the nip and the enemy
/// </summary>
public static class Scenes
{
    public static void LoadLevelSelect()
    {
        // Build index 0 is the level select; loading it destroys every object of the level.
        Load(0);
        var select = Make("LevelSelect", 0, 0, typeof(LevelSelectLoad)).GetComponent<LevelSelectLoad>();
        // A second LevelManager, on this screen, whose Awake loads the saved achievement arrays.
        select.lvManager = Make("UICanvas", 0, 0, typeof(LevelManager)).GetComponent<LevelManager>();
        select.m_footPrintImages = Enumerable.Range(0, 3).Select(i => Make("Footprint" + i, 0, 0, typeof(Image))).ToArray();
    }

    public static void LoadLevel()
    {
        Load(1);
        var level = Make("UICanvas", 0, 0, typeof(LevelManager)).GetComponent<LevelManager>();
        // The shortest win: four left presses walk Player2 from (4,0) to Player1 at (0,0), while
        // Player1, having no left link, stays put.
        level.optimalPathCount = 4;
        level.HasCatNipInLevel = true;
        level.m_lossScreen = Make("LossScreen", 0, 0);
        // Hidden before any frame, so it is not woken until the manager's Loss shows it.
        level.m_lossScreen.SetActive(false);
        var win = Make("WinScreen", 0, 0, typeof(AudioSource), typeof(WinScreenController)).GetComponent<WinScreenController>();
        win.lvManager = level;
        win.panelGos = Enumerable.Range(0, 3).Select(i => Make("Panel" + i, 0, 0)).ToArray();
        win.completeIcons = Enumerable.Range(0, 3).Select(i => Make("Icon" + i, 0, 0, typeof(ParticleSystem))).ToArray();
        Array.ForEach(win.completeIcons, icon => icon.SetActive(false));
        win.optimalPathCountText = Make("OptimalPathCount", 0, 0, typeof(Text)).GetComponent<Text>();
        win.achievementSound = new AudioClip { name = "Achievement" };
        level.m_winScreen = win.gameObject;
        level.m_winScreen.SetActive(false);
        Make("GameController", 0, 0, typeof(GameController));

        // Neighbours are linked both ways; (1,0) and (1,2) only through the water.
        var nodes = new Dictionary<(int, int), NodeConnection>();
        // Each node's left and lower neighbours come earlier in this list when they exist, so
        // looking back only at x - 1 and y - 1 links every adjacent pair exactly once.
        foreach (var (x, y) in new[] { (0, -1), (2, -1), (0, 0), (1, 0), (2, 0), (3, 0), (4, 0), (5, 0), (2, 1), (1, 2) })
        {
            var node = nodes[(x, y)] = Make($"Node({x},{y})", x, y, typeof(NodeConnection)).GetComponent<NodeConnection>();
            if (nodes.TryGetValue((x - 1, y), out var left))
            {
                (node.Left, left.Right) = (left.transform, node.transform);
            }
            if (nodes.TryGetValue((x, y - 1), out var down))
            {
                (node.Down, down.Up) = (down.transform, node.transform);
            }
        }

        foreach (var (name, x) in new[] { ("Player1", 0), ("Player2", 4) })
        {
            var player = Make(name, x, 0, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Player));
            player.tag = "Player";
            player.GetComponent<Player>().m_currentNode = nodes[(x, 0)].transform;
            // The tests see 4 × 0.02 = 0.08 of a unit covered in the first frame, so a one-unit
            // move needs 13 frames at that rate.
            player.GetComponent<Player>().m_playerMovingSpeed = 4f;
            player.GetComponent<Player>().m_nipCollectSound = new AudioClip { name = "NipCollect" };
        }

        Make("Enemy", 2, -1, typeof(BoxCollider2D)).tag = "Enemy";
        Make("Nip", 0, -1, typeof(SpriteRenderer), typeof(BoxCollider2D)).tag = "Nip";
        var box = Make("Box", 2, 1, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(GlowController));
        box.tag = "Box";
        box.GetComponent<GlowController>().m_maxGlowThickness = 4f;
        box.GetComponent<GlowController>().enabled = false;

        var water = Make("Water", 1, 1, typeof(BoxCollider2D), typeof(ParticleSystem), typeof(WaterConnection)).GetComponent<WaterConnection>();
        (water.Up, water.Down) = (nodes[(1, 2)].transform, nodes[(1, 0)].transform);
        var plate = Make("PressurePlate", 5, 0, typeof(BoxCollider2D), typeof(AudioSource), typeof(PressurePlate)).GetComponent<PressurePlate>();
        plate.m_water = water;
        plate.m_waterOnClip = new AudioClip { name = "WaterOn" };
        plate.m_waterOffClip = new AudioClip { name = "WaterOff" };

        Make("TutorialNode", 1, 0, typeof(BoxCollider2D), typeof(TutorialNodeTrigger)).GetComponent<TutorialNodeTrigger>().tutorialText = Make("TutorialText", 0, 0);
        Make("InvisibleObstacle", 3, -1, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(InvisibleObstacleController));
        Make("Test", 3, 1, typeof(BoxCollider2D), typeof(Test));
    }

    /// <summary>
    /// Presses the key, then runs the frames of the move and a few more for the enemies' turn and
    /// the contacts at its end.
    /// </summary>
    public static void Play(KeyCode key)
    {
        Engine.Press(key);
        // At most 1000 frames; rest counts frames in which nobody moves and is never reset, so
        // three still frames after arrival end the move, and a key that moves nobody ends after
        // three frames.
        for (int frame = 0, rest = 3; frame < 1000 && rest > 0; frame++)
        {
            Engine.Step();
            // Only active players count, so a player that is no longer active does not hold the
            // loop open.
            if (!UnityEngine.Object.FindObjectsOfType<Player>().Any(player => player.IsMoving))
            {
                rest--;
            }
        }
    }

    private static void Load(int buildIndex)
    {
        // Set before each load because LevelManager.Awake sizes its achievement arrays from it;
        // the stub's default of 1 would leave no slot for build index 1.
        SceneManager.sceneCountInBuildSettings = 2;
        SceneManager.LoadScene(buildIndex);
    }

    private static GameObject Make(string name, float x, float y, params Type[] parts)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        foreach (Type part in parts)
        {
            go.AddComponent(part);
        }

        // Smaller than the node spacing, so a contact ends before the next node is reached.
        if (go.GetComponent<BoxCollider2D>())
        {
            // Two half-unit boxes touch while their centres are under 0.5 apart on both axes: a
            // player leaving (1,0) at 0.08 a frame stops touching the tutorial node on the seventh
            // frame, at 0.56.
            go.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        }

        return go;
    }
}
