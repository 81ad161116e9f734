namespace GardeNia.Registry
{
    /// <summary>
    /// Contains values for registry keys
    /// </summary>
    public static class RegKey
    {
        public static readonly string Autostart = "Autostart";
        public static readonly string BackupTime = "BackupTime";
        public static readonly string Hub_Path = "Hub_Path";
        public static readonly string IV = "IV";
        public static readonly string Refresh_Token = "Refresh_Token";
    }
}
