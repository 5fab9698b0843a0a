/*
 * Runs Main.Run end to end through _Run, which gives each call a fresh temporary current folder
 * and captured console output, then checks exit codes, printed text and the written file. One test
 * compares the whole .8xv output byte for byte; the other covers a wrong argument count, a missing
 * input file and an overlong name.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace To8XV
{

public class MainTests
{
    // 300 bytes of 255: their sum alone passes 65535, so the checksum wraps.
    private static readonly byte[] _data = Enumerable.Repeat((byte) 255, 300).ToArray();

    // Runs the program in a new temporary current folder and returns its exit code and output.
    private static int _Run(out string output, out string folder, params string[] args)
    {
        StringWriter console = new StringWriter();
        // The original writer and folder are saved so the finally block can restore them for later
        // tests.
        TextWriter original = Console.Out;
        string previous = Directory.GetCurrentDirectory();
        folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(console);
        try
        {
            // ExitCode is process-wide, so it is cleared before the run and again afterwards,
            // keeping one call's code out of the next.
            Environment.ExitCode = 0;
            // Every two-argument call writes data.bin, even when it passes another file name, as
            // the missing.bin case does.
            if (args.Length == 2)
            {
                File.WriteAllBytes("data.bin", _data);
            }
            Main.Run(args);
            return Environment.ExitCode;
        }
        finally
        {
            Environment.ExitCode = 0;
            Console.SetOut(original);
            Directory.SetCurrentDirectory(previous);
            // Captured text is read in finally, after Console.Out is restored.
            output = console.ToString();
        }
    }

    [Fact]
    public void ConvertWritesTheAppVarFile()
    {
        string output;
        string folder;
        int exitCode = _Run(out output, out folder, "data.bin", "mytest");

        Assert.Equal(0, exitCode);
        Assert.Equal("", output);
        // 300 bytes of 255 sum past 65535: 34 + "MYTEST" 486 + 3 length words 139 + 76500 = 77159,
        // which wraps to 11623 (0x2D67).
        byte[] expected = Encoding.ASCII.GetBytes("**TI83F*")
            .Concat(new byte[] { 26, 10, 0 })
            .Concat(new byte[42])
            .Concat(new byte[] { 63, 1, 13, 0, 46, 1, 21 })
            .Concat(Encoding.ASCII.GetBytes("MYTEST\0\0"))
            .Concat(new byte[] { 0, 0, 46, 1, 44, 1 })
            .Concat(_data)
            .Concat(new byte[] { 0x67, 0x2D })
            .ToArray();
        // Read through the returned folder path because _Run has already switched the current
        // folder back.
        Assert.Equal(expected, File.ReadAllBytes(Path.Combine(folder, "mytest.8xv")));
    }

    [Fact]
    public void ErrorsPrintTheUsageAndSetTheExitCode()
    {
        string output;
        string folder;

        Assert.Equal(1, _Run(out output, out folder));
        Assert.StartsWith("To8XV ", output);
        Assert.EndsWith("ERROR: Invalid number of arguments!", output);

        Assert.Equal(2, _Run(out output, out folder, "missing.bin", "MYTEST"));
        Assert.Contains("ERROR: ", output);
        Assert.Contains("missing.bin", output);

        // A nine-letter name does not fit the eight name bytes.
        Assert.Equal(2, _Run(out output, out folder, "data.bin", "NINECHARS"));
        Assert.Contains("ERROR: ", output);
    }
}
}
