// The host's part of the start: runs the player loop on commands, one a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host
{
    private static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        if (w[0] == "tap" && w.Length == 3) PlayerLoop.Tap(Number(w[1]), Number(w[2]));
        else if (w[0] == "key" && w.Length == 2 && Enum.TryParse(w[1], out KeyCode key)) PlayerLoop.Key(key);
        else if (w[0] == "wait" && w.Length == 2) PlayerLoop.Run(Number(w[1]));
        else if (w[0] == "look") foreach (string l in Look()) Console.WriteLine(l);
        else Console.WriteLine("unknown command: " + line);
    }

    // The screen as a player sees and hears it: each line ends with a point that tap can use.
    public static List<string> Look()
    {
        var lines = new List<string>();
        foreach (GUI.Draw d in GUI.drawn)
        {
            Vector2 c = d.rect.center;
            lines.Add(FormattableString.Invariant($"gui {d.texture} {d.rect} {d.color} tap {c.x:0} {Screen.height - c.y:0}"));
        }
        foreach (GameObject go in PlayerLoop.Objects)
        {
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.enabled && sr.sprite != null && go.activeInHierarchy)
            {
                Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                lines.Add(FormattableString.Invariant($"sprite {go.name} {sr.sprite.name} {sr.color} tap {p.x:0} {p.y:0}"));
            }
            AudioSource a = go.GetComponent<AudioSource>();
            if (a != null && a.isPlaying)
            {
                lines.Add(FormattableString.Invariant($"audio {go.name} {a.clip.name} volume {a.volume:0.0}"));
            }
        }
        return lines;
    }
}
