// The start: plays the level from standard input. Each line names the keys held (KeyCode names, such as
// "RightArrow Space") and, optionally, for how many frames of 0.02 s (1 if not said); after them one line
// tells what a player would see. The end of input, or Escape, ends the program.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Host.Reset();
var player = Level.Build();
var body = player.GetComponent<Rigidbody2D>();
var lives = GameObject.Find("Vidas").GetComponent<Text>();
var camera = GameObject.Find("Main Camera").transform;
string line;
while (!Application.quitCalled && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
    int frames = 1;
    if (words.Count > 0 && int.TryParse(words[^1], out var count))
    {
        frames = count;
        words.RemoveAt(words.Count - 1);
    }
    var unknown = words.FirstOrDefault(w => !Enum.GetNames<KeyCode>().Contains(w));
    if (unknown != null)
    {
        Console.WriteLine($"no key named {unknown}: line skipped");
        continue;
    }
    Input.Hold(words.Select(Enum.Parse<KeyCode>).ToArray());
    for (int i = 0; i < frames; i++) Host.Frame(Level.FrameTime);
    Console.WriteLine($"t {Time.time:F2}  player {(Vector2)player.transform.position} velocity {body.velocity}  vidas {lives.text}  " +
        $"chave {(player.HoldKey ? "sim" : "não")}  camera {(Vector2)camera.position}  cena {SceneManager.GetActiveScene().buildIndex}");
}
