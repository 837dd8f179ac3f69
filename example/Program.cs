/*
 * Builds the scene once, then reads standard input until it ends, treating each two-word line
 * either as a heal amount for the player or as keys held for a span of frames through Scene.Hold.
 * After each accepted line, Status reads the current state straight off the scene's objects and
 * Time, so it shows whatever the frames just run changed.
 */
using System;
using System.Globalization;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

// Reads lines "KEYS SECONDS" (or "heal N") and prints one status line after each.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene.Build();
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A blank line, or one with any other word count, is skipped and prints nothing.
    if (words.Length != 2) continue;
    if (words[0] == "heal")
    {
        // A destroyed player compares equal to null, so heal lines after death change nothing.
        if (Scene.Player != null) Scene.Player.GetComponent<HealthSystem>().AddHealthPoints(int.Parse(words[1]));
    }
    else Scene.Hold(words[0], float.Parse(words[1]));
    Console.WriteLine(Status());
}

static string Status()
{
    GameObject player = Scene.Player, enemy = Scene.Enemy;
    var bar = Scene.HealthBar.GetComponent<Slider>();
    var light = Scene.Light.GetComponent<Light2D>().color;
    string lightName = light == Color.white ? "white" : light == Color.darkSlateBlue ? "darkSlateBlue" : light.ToString();
    return $"t={Time.time:F2}"
        + (player == null ? " player=dead" : $" player={Place(player)} hp={player.GetComponent<HealthSystem>().getHealth()}")
        + (Scene.HealthBar.activeSelf ? $" bar={bar.value}/{bar.maxValue}" : " bar=hidden")
        + $" camera=({Scene.Camera.transform.position.x:F2},{Scene.Camera.transform.position.y:F2},{Scene.Camera.transform.position.z:F2})"
        + (enemy == null ? " enemy=gone" : $" enemy={Place(enemy)} hp={enemy.GetComponent<HealthSystem>().getHealth()}"
            + (enemy.GetComponent<AIPath>().enabled ? " chasing" : " idle"))
        + $" timeScale={Time.timeScale} light={lightName}";
}

static string Place(GameObject obj) => $"({obj.transform.position.x:F2},{obj.transform.position.y:F2})";
