// Starts the game the way Unity would, then plays one typed command a line until the input ends.
using System;

Host.Start();
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
    Host.Run(line);
