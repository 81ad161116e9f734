using System.Collections.Generic;

namespace GardeNia.Registry
{
    public static class Reg
    {
        public static Dictionary<string, string> Dictionary = new()
        {
            { "Class_Path", "Software/Classes/" },
            { "Key_Autostart", "true" },
            { "Key_BackupTime", "7" },
            { "Key_Hub_Path", "" },
            { "Key_IV", "" },
            { "Key_Refresh_Token", "0" },
            { "Path", "SOFTWARE/" },
            { "RegKeyResourcesPath", "RegKey.resources" },
            { "RegKeyResxPath", "RegKey.resx" },
        };
    }
}
