// The start: `dotnet run --project host`. Sets the save folder from $GAME_DATA (default ./save), starts the game
// and runs its commands from standard input, one a line (see README.md).
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var dataPath = Environment.GetEnvironmentVariable("GAME_DATA");
            if (string.IsNullOrEmpty(dataPath)) dataPath = "save";
            Directory.CreateDirectory(dataPath);
            var game = new GameHost(Console.Out);
            if (!game.Start(dataPath))
            {
                Console.WriteLine("error: the game did not reach the gameplay scene");
                return 1;
            }
            Console.WriteLine("ready");
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!game.Execute(line)) return 0;
            game.Quit();
            return 0;
        }
    }
}
