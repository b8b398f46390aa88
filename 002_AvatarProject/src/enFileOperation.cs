/// <summary>
/// File and directory operations, from ReadFile (0) to DeleteDirectory (4).
/// </summary>
public enum enFileOperation
{
    ReadFile,
    WriteFile,
    DeleteFile,
    CreateDirectory,
    DeleteDirectory
}
