/*
 * Entry point; passes the command-line arguments unchanged to Main.Run.
 */
namespace To8XV
{

public static class Program
{
    public static void Main(string[] args)
    {
        To8XV.Main.Run(args);
    }
}
}
