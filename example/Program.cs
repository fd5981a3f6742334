// The start: builds the scene, then takes one key a line from standard input (left, right,
// return, i, h, e, f1) and prints the screen after the first frames and after each key.
using System;
using UnityEngine;

Scene.Build();
Frames.Run(Scene.FramesPerKey);
Console.WriteLine(Scene.Print());

string line;
while ((line = Console.ReadLine()) != null)
{
    string key = line.Trim().ToLowerInvariant();
    if (key == string.Empty)
        continue;
    Scene.Type(key);
    Console.WriteLine("> " + key);
    Console.WriteLine(Scene.Print());
}
