// Starts the game in a terminal: one typed command a line (see README), what the screen shows printed after each.
using System;

Console.WriteLine(Game.Start());
// Stops at the end of input or once a command has quit the game.
for (string line; !Game.quit && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Game.Command(line));
