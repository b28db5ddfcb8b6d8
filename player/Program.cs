/*
 * The console start: the Unity player's part. It names the persistent-data folder (--data DIR,
 * else RUNNER_DATA, else ~/.solbetro-runner; a fresh folder is a first launch), boots the game
 * and hands each line typed on standard input to the Session until quit or end of input.
 */
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("RUNNER_DATA");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                data = args[i + 1];
            }
        }
        if (string.IsNullOrEmpty(data))
        {
            data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".solbetro-runner");
        }
        Console.WriteLine("data: " + Path.GetFullPath(data));
        Session session = new Session(data, Console.Out);
        session.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!session.Execute(line))
            {
                return 0;
            }
        }
        session.Execute("quit");
        return 0;
    }
}
