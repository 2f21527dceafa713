using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MengerSpongeClipping.Tests
{
    public class FileManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own random temp folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public FileManagerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static string Line(int fields)
        {
            // Invariant culture keeps "." as the decimal separator, so commas only split fields;
            // Line(3) gives "0,0.25,0.5".
            return string.Join(",", Enumerable.Range(0, fields).Select(i => (i * 0.25).ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Only these field counts map to a version; 31, in the next test, matches none.
        /// </summary>
        [Theory]
        [InlineData(30, 1)]
        [InlineData(34, 2)]
        [InlineData(57, 3)]
        [InlineData(174, 4)]
        public void WrittenLineReadsBackWithTheVersionOfItsFieldCount(int fields, int version)
        {
            string fileName = Path.Combine(folder, "puzzle.txt");
            string line = Line(fields);

            Assert.True(FileManager.WriteFile(line, fileName, out string writeError), writeError);
            Assert.True(FileManager.ReadFile(out string settings, fileName, out string readError, out int settingsFileVersion), readError);

            Assert.Equal(line, settings);
            Assert.Equal(version, settingsFileVersion);
        }

        [Fact]
        public void OtherFieldCountIsInvalid()
        {
            string fileName = Path.Combine(folder, "puzzle.txt");
            Assert.True(FileManager.WriteFile(Line(31), fileName, out _));

            Assert.False(FileManager.ReadFile(out _, fileName, out string errorMsg, out _));
            Assert.Equal("Invalid settings file", errorMsg);
        }

        [Fact]
        public void FileChangedAfterWritingIsRefused()
        {
            string fileName = Path.Combine(folder, "puzzle.txt");
            Assert.True(FileManager.WriteFile(Line(174), fileName, out _));
            string[] lines = File.ReadAllLines(fileName);
            // Swapping 0.25 for 0.5 keeps all 174 fields, so only the hash check can reject the
            // file.
            File.WriteAllText(fileName, lines[0] + Environment.NewLine + lines[1].Replace("0.25", "0.5"));

            Assert.False(FileManager.ReadFile(out _, fileName, out string errorMsg, out _));
            Assert.Equal("Md5 hash mismatch (file is corrupted)", errorMsg);
        }

        [Fact]
        public void FileErrorsComeBackAsFalseWithAMessage()
        {
            // The "missing" folder is never created, so the write must fail.
            string missingFolder = Path.Combine(folder, "missing", "puzzle.txt");
            Assert.False(FileManager.WriteFile(Line(174), missingFolder, out string writeError));
            Assert.NotEmpty(writeError);

            Assert.False(FileManager.ReadFile(out _, Path.Combine(folder, "gone.txt"), out string readError, out _));
            Assert.NotEmpty(readError);
        }
    }
}
