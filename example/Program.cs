// The engine's part: registers the scenes, loads "Menu" and runs one 1/60 s frame for each line of
// standard input (keys held, MouseX=n, MouseY=n, pointer=NAME, *N to repeat the line N times).
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

var quit = false;
Application.quitting += () => { quit = true; Console.WriteLine("quit"); };
Scenes.Register();
SceneManager.LoadScene("Menu");
for (var line = Console.ReadLine(); line != null && !quit; line = Console.ReadLine())
{
    var keys = new List<KeyCode>();
    float mouseX = 0, mouseY = 0;
    string pointer = null;
    var repeat = 1;
    foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        if (word.StartsWith('*')) repeat = int.Parse(word[1..]);
        else if (word.StartsWith("MouseX=")) mouseX = float.Parse(word[7..], CultureInfo.InvariantCulture);
        else if (word.StartsWith("MouseY=")) mouseY = float.Parse(word[7..], CultureInfo.InvariantCulture);
        else if (word.StartsWith("pointer=")) pointer = word[8..];
        else keys.Add(Enum.Parse<KeyCode>(word));
    }
    for (var i = 0; i < repeat && !quit; i++)
    {
        Input.Set(keys, mouseX, mouseY, pointer);
        Engine.Frame();
    }
}
foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
    Console.WriteLine(Scenes.Describe(o));
