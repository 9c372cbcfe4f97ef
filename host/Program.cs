// The start: loads MenuScene, then reads one command a line until the input ends (see README.md).
using System;

Game.Start ();
for (string line; (line = Console.ReadLine ()) != null;) {
	Game.Command (line);
}
