/*
 * Checks that GetDay returns today's day of the month and leaves an existing d:/test.txt empty,
 * running with the current directory set to a fresh temporary folder that holds that file.
 */
using System;
using System.IO;
using Tester;
using Xunit;

public class DayTests
{
    [Fact]
    public void GetDayEmptiesTheFileOnDriveDAndReturnsTheDay()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(folder, "d:"));
        File.WriteAllText(Path.Combine(folder, "d:", "test.txt"), "old");
        string before = Environment.CurrentDirectory;
        // The current directory is process-wide, so it is restored in finally even when the
        // assertion fails.
        Environment.CurrentDirectory = folder;
        try
        {
            Assert.Equal(DateTime.Today.Day, ((_Numbers)new Numbers()).GetDay());
        }
        finally
        {
            Environment.CurrentDirectory = before;
        }
        // FileInfo.Length throws if the file is missing, so this checks that the file was emptied,
        // not deleted.
        Assert.Equal(0, new FileInfo(Path.Combine(folder, "d:", "test.txt")).Length);
    }
}
