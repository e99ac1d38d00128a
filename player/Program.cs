// The start: plays the host's part for one scene and reads a player's commands, one a line, from standard input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "fight") Scenes.StartFight(args[1]);
        else if (args.Length == 1 && args[0] == "village") Scenes.StartVillage();
        else
        {
            Console.Error.WriteLine("usage: fight <fight config> | village");
            return 2;
        }
        string line;
        while (!Commands.Finished && (line = Console.ReadLine()) != null)
        {
            string error = Commands.Run(line);
            if (error != null) Console.WriteLine("! " + error);
        }
        return 0;
    }
}
