using System.IO;

/// <summary>
/// The engine player's part: loads the scene, then plays the commands read from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneBuilder.Build(Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json"));
        Host.Frame();
        Host.Run(System.Console.In);
    }
}
