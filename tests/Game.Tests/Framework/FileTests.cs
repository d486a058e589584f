/*
 * Checks FileHelper's write, read, delete and stream helpers inside the test SaveFolder, the MD5
 * helper's output format, and DebugLogTrigger writing engine logs to a file under a redirected
 * root.
 */
using System.IO;
using System.Linq;
using Framework.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    public class FileTests : EngineTest
    {
        [Fact]
        public async System.Threading.Tasks.Task FileHelperWritesReadsAndDeletes()
        {
            // Neither a nor b exists yet, so WriteFile must create the directories.
            var dir = Path.Combine(SaveFolder, "a", "b");
            FileHelper.WriteFile(dir, "x.txt", FileHelper.StringToArrayByteUtf8("old text"));
            await FileHelper.WriteFileAsync(dir, "x.txt", FileHelper.StringToArrayByteUtf8("新的"));
            // The shorter async write replaces the old text completely instead of leaving any tail
            // behind.
            Assert.Equal("新的", FileHelper.ArrayByteUtf8ToString(FileHelper.ReadFile(dir, "x.txt")));
            FileHelper.DeleteFile(dir, "x.txt");
            Assert.False(FileHelper.CheckPath(dir + "/x.txt"));
            // Reading a file that does not exist returns null rather than throwing.
            Assert.Null(FileHelper.ReadFile(dir, "x.txt"));
            FileHelper.DeleteDirectory(dir);
            Assert.False(FileHelper.CheckPath(dir));

            var copy = Path.Combine(SaveFolder, "copy.bin");
            FileHelper.StreamToFile(FileHelper.BytesToStream(new byte[] { 1, 2, 3 }), copy);
            var stream = FileHelper.FileToStream(copy);
            Assert.Equal(new byte[] { 1, 2, 3 }, FileHelper.StreamToBytes(stream));
            // StreamToBytes leaves the stream rewound to position 0.
            Assert.Equal(0, stream.Position);
        }

        [Fact]
        public void Md5IsLowercaseHex() => Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Tools.Md5Func("abc"));

        [Fact]
        public void DebugLogTriggerAppendsLogsAfterStartToItsFile()
        {
            // The root is redirected so that the log folder is created under SaveFolder.
            FileHelper.UnityRootPath = SaveFolder;
            var trigger = DebugLogTrigger.Instance;
            // Written before StartLog, so it must not appear in the file.
            Debug.Log("before start");
            trigger.StartLog();
            Debug.Log("first line");
            Run(1.1f);
            Debug.LogWarning("second line");
            Run(1.1f);
            var text = File.ReadAllText(Directory.GetFiles(Path.Combine(SaveFolder, "log")).Single());
            Assert.DoesNotContain("before start", text);
            // Each entry carries its log type before the text, and entries appear in the order
            // they were logged.
            Assert.Matches("(?s)Log .*first line.*Warning .*second line", text);
        }
    }
}
