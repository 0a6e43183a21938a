using PrilaRio.DBLogic;
using Xunit;

namespace PrilaRio.Tests
{
    /// <summary>
    /// The importer's argument and input file checks, through <see cref="AccessImporter.Program.Main"/>.
    /// </summary>
    public class ProgramArgumentTests
    {
        [Fact]
        public void HelpPrintsUsage()
        {
            var (exitCode, output, _) = ProgramRun.Run("", "--help");
            Assert.Equal(ImporterExitCodes.Success, exitCode);
            Assert.Contains("Usage: PrilaRio.AccessImporter --input <path>", output);
        }

        [Fact]
        public void MissingArgumentsAreRefused()
        {
            Assert.Equal(ImporterExitCodes.InvalidArguments, ProgramRun.Run("", "--output", "out.sqlite").ExitCode);
            Assert.Equal(ImporterExitCodes.InvalidArguments, ProgramRun.Run("", "--input", "in.mdb").ExitCode);
        }

        [Fact]
        public void MissingOrForeignInputFileIsRefused()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "not an Access database");
                Assert.Equal(ImporterExitCodes.FileNotFound, ProgramRun.Run("", "--input", path + ".missing", "--validate-only").ExitCode);
                Assert.Equal(ImporterExitCodes.InvalidFileFormat, ProgramRun.Run("", "--input", path, "--validate-only").ExitCode);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
