// Does the engine's part: loads the level, takes one typed move a line and runs its frames, then
// shows the level select.
using System;
using System.Collections.Generic;
using BRAVARO;
using UnityEngine;
using UnityEngine.UI;

var keys = new Dictionary<string, KeyCode>
{
    ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
};
// Names of the screens already reported, so each "shown" line prints once however many moves
// follow.
var shown = new HashSet<string>();
Scenes.LoadLevel();
// One frame sends Awake, OnEnable and Start to the newly built objects before the manager is
// looked up and the first report is printed.
Engine.Step();
var level = UnityEngine.Object.FindObjectOfType<LevelManager>();
Report();
string line;
// The screens are checked before the next line is read, so no more input is read once a win or
// loss shows; end of input also ends the loop.
while (!level.m_winScreen.activeSelf && !level.m_lossScreen.activeSelf && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "hover")
    {
        // A name that matches no active object gives null and is skipped.
        GameObject.Find(words[1])?.SendMessage("OnMouseEnter");
    }
    else if (words.Length == 1 && keys.TryGetValue(words[0], out KeyCode key))
    {
        Scenes.Play(key);
    }
    else
    {
        Console.WriteLine("moves: up, down, left, right, hover NAME");
        continue;
    }
    Report();
}

// The frames that the win screen's panels and icons take.
for (int frame = 0; frame < 200 && (level.m_winScreen.activeSelf || level.m_lossScreen.activeSelf); frame++)
{
    Engine.Step();
}

Scenes.LoadLevelSelect();
Engine.Step();
foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>())
{
    // Only an exact match with pure yellow prints yellow; every other colour prints white.
    Console.WriteLine(image.name + (image.color.Equals(Color.yellow) ? " yellow" : " white"));
}

void Report()
{
    foreach (var player in UnityEngine.Object.FindObjectsOfType<Player>())
    {
        Console.Write($"{player.name} {player.CurrentPosition}{(player.GetComponent<SpriteRenderer>().enabled ? "" : " hidden")}  ");
    }
    Console.WriteLine();
    foreach (var screen in new[] { GameObject.Find("TutorialText"), level.m_winScreen, level.m_lossScreen })
    {
        // A hidden TutorialText is not found and tests false here, so it is reported only once it
        // is active.
        if (screen && screen.activeSelf && shown.Add(screen.name))
        {
            Console.WriteLine(screen.name + " shown");
        }
    }
}
