using System;
using System.IO;
using System.Reflection;
using Xunit;

public class ExampleTests
{
    static string Play(string input)
    {
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        try
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Assembly.Load("Example").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    [Fact]
    public void TheExamplePlaysItsScriptAndASecondRunLoadsTheSave()
    {
        File.Delete("sandbox.prefs");
        string first = Play("");
        foreach (string shown in new[] { "Box: Welcome to ", "== Empty Sector", "Box: Weapons | GodPower: Laser", "Box: Game Is Paused", "Log: Game Saved", "Text: A Black Hole Was Spawned." })
            Assert.Contains(shown, first);

        string second = Play("frames 5\npress Space\nframes 3\nclick Load Game\nframes 3\naim Earth\nframes 1\nquit\n");
        Assert.Contains("== Loaded Level", second);
        Assert.Contains("Box: Earth | Distance:", second);
    }
}
