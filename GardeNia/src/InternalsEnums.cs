/*
 * Defines Status for connection and upload states, and EAuthority listing Production, Sandbox,
 * Demo, Recette and Other.
 */
namespace GardeNia
{
    public enum Status
    {
        Connected,
        Disconnected,
        ConnectionLost,
        UnreachableHost,
        ConnectionSuccess,
        ConnectionFailed,
        Error,
        UploadSuccess,
        UploadFailed
    }

    public enum EAuthority
    {
        Production,
        Sandbox,
        Demo,
        Recette,
        Other
    }
}
