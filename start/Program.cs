/*
 * Runs the game from the console: builds one Scene, then reads commands until end of input, quit
 * or Application.Quit. After each command that reads without error it prints the menu state, the
 * score, the drawn controls, the piece objects, and the lines printed and clips played since the
 * last report.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Builds the scene, then reads one command a line, runs its frames and prints what the game shows.
Scene scene = new Scene();
Console.WriteLine("wait SECONDS | press KEY... | hold KEY... | release KEY... | click TEXTURE | quit");
string line;
// Application.Quit, called within a frame, sets PlayerLoop.quit.
while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    try
    {
        switch (words[0])
        {
            case "wait":
                scene.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "press":
                scene.Press(Keys(words));
                break;
            case "hold":
                // Hold and release run no frame; the next wait, press or click sees them.
                Array.ForEach(Keys(words), Input.Hold);
                break;
            case "release":
                Array.ForEach(Keys(words), Input.Release);
                break;
            case "click":
                if (!scene.Click(words[1]))
                {
                    Console.WriteLine("the last frame drew no " + words[1]);
                }
                break;
            case "quit":
                return;
            default:
                Console.WriteLine("unknown command " + words[0]);
                continue;
        }
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("could not read that: " + e.Message);
        continue;
    }
    Console.WriteLine("State " + scene.Menu.State + ", score " + TetrisScript.score);
    // A toggle adds its value, as in "Soundontex True".
    Console.WriteLine("drawn: " + string.Join(", ", GUI.drawn.Select(control => control.text ?? (control.texture + (control.value == null ? "" : " " + control.value)))));
    Console.WriteLine("pieces: " + string.Join(", ", scene.Pieces()));
    Console.WriteLine("printed: " + string.Join(", ", PlayerLoop.printed));
    Console.WriteLine("played: " + string.Join(", ", scene.Tetris.AS.played.Select(clip => clip.name)));
    PlayerLoop.printed.Clear();
    scene.Tetris.AS.played.Clear();
}

static KeyCode[] Keys(string[] words)
{
    // Key names match case-insensitively: "press a d" gives A and D.
    return words.Skip(1).Select(key => Enum.Parse<KeyCode>(key, true)).ToArray();
}
