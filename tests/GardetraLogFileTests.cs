/*
 * Tests for a log file wrapper, each run on a fresh temp file that Dispose deletes. They check
 * that the constructor's second argument chooses between appending and starting over, and that a
 * failed open leaves the log invalid with every later call doing nothing. They also check that
 * each message reaches the file as one prefixed line while the log is still open, and that Close
 * releases the file and stops further writes.
 */
using System;
using System.IO;
using RenreTec.Utils;
using Xunit;

public class GardetraLogFileTests : IDisposable
{
    private readonly string mPath = Path.GetTempFileName();

    public void Dispose()
    {
        File.Delete(mPath);
    }

    [Fact]
    public void OpenAppendsOrStartsOver()
    {
        File.WriteAllText(mPath, "old" + Environment.NewLine);
        GardetraLogFile log = new GardetraLogFile(mPath, true);
        log.InfoMessage("kept");
        log.Close();
        Assert.Equal(new[] { "old", "Info:    kept" }, File.ReadAllLines(mPath));

        log = new GardetraLogFile(mPath, false);
        log.InfoMessage("new");
        log.Close();
        Assert.Equal(new[] { "Info:    new" }, File.ReadAllLines(mPath));
    }

    [Fact]
    public void OpenThatFailsMakesEveryCallDoNothing()
    {
        // Deriving the folder from the unique temp path makes sure it doesn't exist. The last
        // assertion then shows the constructor didn't create it.
        string folder = mPath + ".missing";
        GardetraLogFile log = new GardetraLogFile(Path.Combine(folder, "log.txt"), false);
        Assert.False(log.IsValid());
        log.ErrorMessage("lost");
        log.Close();
        Assert.False(Directory.Exists(folder));
    }

    [Fact]
    public void EachMessageIsOneLineBehindItsPrefixAtOnce()
    {
        GardetraLogFile log = new GardetraLogFile(mPath, false);
        log.InfoMessage("a");
        log.WarnMessage("b");
        log.ErrorMessage("c");
        // Nine isn't one of the named message types, so the expected "Message:" prefix is the
        // fallback for unknown types.
        log.Message((GardetraLogFile.MessageType)9, "d");
        // FileShare.ReadWrite is needed because the log still holds the file open for writing.
        using (StreamReader reader = new StreamReader(new FileStream(mPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            // The trailing empty entry makes the joined text end with a newline after "Message:
            // d".
            string[] lines = { "Info:    a", "Warning: b", "Error:   c", "Message: d", "" };
            Assert.Equal(string.Join(Environment.NewLine, lines), reader.ReadToEnd());
        }
        log.Close();
    }

    [Fact]
    public void CloseReleasesTheFileWithEveryLineAndEndsTheLog()
    {
        GardetraLogFile log = new GardetraLogFile(mPath, false);
        log.ErrorMessage("kept");
        log.Close();
        // Opening with FileShare.None throws if any handle is still open, so success proves Close
        // released the file.
        File.Open(mPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        Assert.False(log.IsValid());
        log.InfoMessage("dropped");
        log.Close();
        Assert.Equal(new[] { "Error:   kept" }, File.ReadAllLines(mPath));
    }
}
