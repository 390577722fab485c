using System;
using System.Linq;

/// <summary>
/// The start: dotnet run --project examples/Play -- &lt;game class&gt; [--keyboard]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: Play <game class> [--keyboard]");
            return 2;
        }
        try
        {
            return Player.Play(args[0], args.Contains("--keyboard"), Console.Out).Finished ? 0 : 1;
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
            return 2;
        }
    }
}
