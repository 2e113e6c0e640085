// The host's part, as Desperados III with BepInEx plays it: builds the Harbor level, adds the plug-in Main
// to a GameObject, starts the mission at time 0, then runs a frame for each line "<time in seconds> [key]".
using System;
using System.Globalization;
using D3.Mission01;
using UnityEngine;

MiGameInput game = Harbor.Build();
// AddComponent runs any Awake at once, so the plug-in is in place before MiStart.
new GameObject("BepInEx_Manager").AddComponent<Main>();
game.MiStart();

for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Invariant culture, so "2.1" reads as 2.1 seconds whatever the machine's locale.
    Time.time = float.Parse(words[0], CultureInfo.InvariantCulture);
    // The key is a KeyCode name such as F11, or its number; without one, no key is pressed this
    // frame.
    Input.keyPressed = words.Length > 1 ? Enum.Parse<KeyCode>(words[1]) : KeyCode.None;
    game.MiUpdate();

    var ui = GameObject.Find("character_ross_ply").GetComponent<MiCharacter>().uiData;
    Console.WriteLine($"{Time.time}s {Input.keyPressed}: night {(GameObject.Find("SceneSettings_Harbor").GetComponent<SceneSettings>().m_bNight ? "on" : "off")}, " +
        $"shadow intensity {GameObject.Find("MiMainDirectionalLight").GetComponent<MiMainDirectionalLight>().shadowIntensityInForce}");
    Console.WriteLine($"  Ross: name {ui.lstrName.id}, slots {ui.m_iSlotIndexMouse.value}/{ui.m_iSlotIndexController.value}");
    foreach (string model in Harbor.Models)
    {
        Material material = GameObject.Find(model).GetComponent<SkinnedMeshRenderer>().material;
        Texture texture = material.mainTexture;
        // Only Ross's two models carry a HighlighterRenderer; for the rest this is null and no
        // count is printed.
        HighlighterRenderer highlight = GameObject.Find(model).GetComponent<HighlighterRenderer>();
        Console.WriteLine($"  {model}: texture {(texture == null ? "none" : $"{texture.width}x{texture.height}")}, " +
            $"scale {material.mainTextureScale.x}x{material.mainTextureScale.y}{(highlight == null ? "" : $", highlight started {highlight.timesStarted}x")}");
    }
}
