// The start: plays the Unity player's part, loading a scene and reading the player's commands from standard input.
using System;
using UnityEngine;

string scene = args.Length > 0 ? args[0] : "MenuStart";
Player.Start(scene);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
	Player.Command(line, Console.Out);
