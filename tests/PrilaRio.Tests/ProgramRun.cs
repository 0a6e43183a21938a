using PrilaRio.AccessImporter;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PrilaRio.Tests
{
    /// <summary>
    /// Runs <see cref="Program.Main"/> as a user does, with standard input, output and error redirected.
    /// </summary>
    internal static class ProgramRun
    {
        /// <summary>
        /// Runs the importer with the given arguments and standard input.
        /// </summary>
        public static (int ExitCode, string Output, string Error) Run(string input, params string[] args)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            TextWriter oldError = Console.Error;
            StringWriter output = new StringWriter();
            StringWriter error = new StringWriter();
            try
            {
                Console.SetIn(new StringReader(input));
                Console.SetOut(output);
                Console.SetError(error);
                int exitCode = Program.Main(args);
                return (exitCode, output.ToString(), error.ToString());
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }
        }
    }
}
