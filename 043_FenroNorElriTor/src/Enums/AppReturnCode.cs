/*
 * Return codes: zero means success, and each failure kind has its own negative value, from -1 down
 * to -11.
 */
namespace FenroNor.ElriTor.Enums
{
    public enum AppReturnCode
    {
        Success = 0,
        InvalidCmdLineArgs = -1,
        InvalidAppSettings = -2,
        InvalidProject = -3,
        InvalidDrawings = -4,
        InvalidDataView = -5,
        P3DNotSupportted = -6,
        InvalidDrawingArgs = -7,
        InvalidLicense = -8,
        InvalidVersionRevisionArguments = -9,
        InvalidFolderArgs = -10,
        PrintError = -11
    }
}
