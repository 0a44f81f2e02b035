/*
 * Tests run ReadEventLogExample.exe under mono against a local Mono event log. Write adds Kernel
 * entries to the System log in a per-test temporary directory. Run starts the program there with
 * empty input and returns its output. Results reads the results.txt it leaves.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class ProgramTests
{
    readonly int n = Environment.ProcessorCount;
    /// <summary>
    /// xUnit builds a new instance for each fact, so every test gets its own fresh directory.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    void Write(int id, object core, object number)
    {
        // The child started by Run inherits this process-wide variable.
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dir);
        using (EventLog log = new EventLog("System", ".", "Kernel"))
        {
            // Core is the second replacement string and number the sixth.
            log.WriteEvent(new EventInstance(id, 0), "", core, "", "", "", number);
        }
    }

    string Run()
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReadEventLogExample.exe"))
        {
            WorkingDirectory = dir,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using (Process program = Process.Start(start))
        {
            program.StandardInput.Close();
            string output = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            return output;
        }
    }

    string[] Results() => File.ReadAllLines(Path.Combine(dir, "results.txt"));

    [Fact]
    public void WritesNewestRecordsInCoreOrder()
    {
        for (int c = 0; c < n; c++) Write(55, c, 100 + c);
        // A newer batch in reverse core order, then an id-56 event, which the expected output
        // ignores.
        for (int c = n - 1; c >= 0; c--) Write(55, c, 200 + c);
        Write(56, 0, 999);
        Run();
        Assert.Equal(Enumerable.Range(0, n).Select(i => $"Core {i} with performance number {200 + i}"), Results());
    }

    [Fact]
    public void FoldsSiblingPairsWithTheSameNumber()
    {
        for (int c = 0; c < n; c++) Write(55, c, 300 + c / 2);
        Run();
        // For n = 4 the numbers are 300, 300, 301, 301, so two lines are expected: Core 0 with 300
        // and Core 1 with 301.
        Assert.Equal(Enumerable.Range(0, n).Where(c => n % 2 == 1 || c % 2 == 0).Select((c, i) => $"Core {i} with performance number {300 + c / 2}"), Results());
    }

    [Fact]
    public void BadCoreIndexPrintsErrorAndWritesNoResults()
    {
        Write(55, "x", 1);
        Assert.Contains("Error: ", Run());
        Assert.False(File.Exists(Path.Combine(dir, "results.txt")));
    }
}
