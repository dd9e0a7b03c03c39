using System;
using Example;

// The host example: `preview [LEVEL]` writes the level preview's layout; otherwise the game boots
// and reads commands, one a line, from standard input.
if (args.Length > 0 && args[0] == "preview")
{
    Console.Write(Host.Preview(args.Length > 1 ? int.Parse(args[1]) : 0));
    return;
}

Host.Boot();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.Write(Host.Execute(line));
}
