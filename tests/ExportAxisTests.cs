using System;
using System.IO;
using Xunit;

public class ExportAxisTests
{
    const string Command = "XEN_EXPORTASLINES\n";
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    // Runs the host on a drawing, with typed input.
    string Run(string drawing, string input)
    {
        string path = Path.Combine(dir, "drawing.txt");
        File.WriteAllText(path, drawing);
        var output = new StringWriter();
        // The host reads the command and file name from standard input and prints to standard
        // output, so both are swapped before Main runs.
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        Host.Main(new[] { typeof(AsExportAxis.ExportAxis).Assembly.Location, path });
        return output.ToString();
    }

    [Fact]
    public void ExportsEachStraightBeamAsALine()
    {
        string file = Path.Combine(dir, "out.dwg");
        string output = Run("beam 0 0 0 1000 0 0\nplate\nline 1 2 3 4 5 6\nbeam 0 0 0 0 0 2.5\n", Command + file + "\n");
        Assert.Contains("Count lines: 2", output);
        Assert.Equal(new[] { "line 0 0 0 1000 0 0", "line 0 0 0 0 0 2.5" }, File.ReadAllLines(file));
    }

    [Fact]
    public void SavesNothingWithoutBeamsOrFileName()
    {
        string output = Run("plate\nline 1 2 3 4 5 6\n", Command);
        Assert.Contains("No lines created!", output);
        Assert.DoesNotContain("Export", output);

        Run("beam 0 0 0 1 1 1\n", Command + "\n");
        // Neither run saved a file, so the folder holds only the drawing that Run wrote.
        Assert.Single(Directory.GetFiles(dir));

        // The command still ends after an error, so the next one saves.
        string file = Path.Combine(dir, "out.dwg");
        // The first answer puts the file inside out.dwg, a folder that does not exist, so that
        // save fails; the second command then saves to out.dwg itself.
        output = Run("beam 0 0 0 1 1 1\n", Command + Path.Combine(file, "x.dwg") + "\n" + Command + file + "\n");
        Assert.Contains("Could not find a part of the path", output);
        Assert.True(File.Exists(file));
    }
}
