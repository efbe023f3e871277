// Stand-in for the game's servers (not the real server's rules): the console start, `--port N` (default 8998).
namespace GameServer;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = 8998;
        int i = Array.IndexOf(args, "--port");
        if (i >= 0 && i + 1 < args.Length) port = int.Parse(args[i + 1]);
        var server = Server.Start(port);
        Console.WriteLine($"Game server stand-in listening on {server.Url}");
        Thread.Sleep(Timeout.Infinite);
    }
}
