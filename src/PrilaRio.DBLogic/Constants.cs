/*
 * Exit codes returned by the importer's Main; PrintUsage prints the same numbers, so both must
 * change together.
 */
namespace PrilaRio.DBLogic
{
    public static class ImporterExitCodes
    {
        public const int Success = 0;
        public const int PasswordRequired = 1;
        public const int InvalidPassword = 2;
        public const int FileNotFound = 3;
        public const int InvalidFileFormat = 4;
        public const int ConversionError = 5;
        public const int InvalidArguments = 6;
    }
}
