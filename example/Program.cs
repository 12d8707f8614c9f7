// The start: plays the game's scene and reads one command a line until the input ends, when the
// application loses focus and closes. Progress lives in PlayerPrefs.txt in the working folder.
using System;
using UnityEngine;

var scene = new GameScene();
string line;
while ((line = Console.ReadLine()) != null)
{
    string output = scene.Run(line);
    if (output.Length > 0) Console.WriteLine(output);
}
Engine.Focus(false);
