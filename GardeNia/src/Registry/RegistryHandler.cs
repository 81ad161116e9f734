using GardeNia.Logging;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows;

namespace GardeNia.Registry
{
    public class RegistryHandler
    {

        public RegistryKey RootKey { get; set; }

        private Dictionary<string, string> _regDictionary;
        private bool FullyInitialized = false;



        public void SetValue(string keys, string valueName, string value)
        {
            EnsureKeyExists(keys).SetValue(valueName, value);
        }

        public RegistryKey EnsureKeyExists(string keys, string? defaultValue = null, bool printKeys = false)
        {
            if (RootKey == null)
                throw new System.Exception("Root key is null");

            var current = RootKey;
            foreach (var key in keys.Split('/'))
            {
                if (printKeys)
                    Trace.WriteLine(key);
                current = current.OpenSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree) ?? current.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (current == null)
                    throw new System.Exception("Could not get or create key");
            }
            if (defaultValue != null)
                current.SetValue(string.Empty, defaultValue);
            return current;
        }

        public readonly string RegPath = $@"{Globals.DefaultRegKeys["Path"]}{Resources.App_Vendor}\{Globals.Args.RegistryName}\";
        private string SID = Tools.GetLogonUserSID();

        public RegistryHandler()
        {
            if (Tools.IsAdministrator())
            {
                var admUser = Microsoft.Win32.Registry.Users.OpenSubKey(SID);

                if (admUser == null && Globals.isUnitTesting)
                {
                    admUser = GetRootKeyOfJenkinsUser();
                }

                if (admUser == null)
                    throw new System.Exception("Could not find elevated user's registry.");
                RootKey = admUser;

            }
            else
                RootKey = Microsoft.Win32.Registry.CurrentUser;

        }

        public void InitializeFully()
        {
            if (FullyInitialized)
                return;

            LogHandler.Log("[ INIT ] Initializing Registry...");
            var key = EnsureKeyExists(RegPath);
            _regDictionary = GetDefaultValuesKeys(key);
            Trace.WriteLine("[ INFO ] Using registry path " + RegPath);
            Trace.WriteLine("[ INFO ] Registry Dictionary :");
            foreach (var kv in _regDictionary)
            {
                var k = kv.Key;
                var v = kv.Value;
                Trace.WriteLine("[ INFO ] " + k + " : " + v);
                if ((string)key.GetValue(k) == null)
                {
                    Globals.Registry.SetValue(RegPath, k, v ?? "");
                }
            }

            #region HubBuilder initialization subroutine
            InitHubBuilderRegistry();
            #endregion
            #region Autostart initialization subroutine
            CheckAutostart();
            #endregion

            LogHandler.Log("[ INIT ] Registry check done.");

            FullyInitialized = true;
        }

        private void InitHubBuilderRegistry()
        {
            if (!String.IsNullOrEmpty(Globals.Registry.Get(RegKey.Hub_Path)))
                return;
            string path = Globals.Registry.GetDefaultGMAAppFolder() + "\\" + Globals.Args.RegistryName;
            Globals.Registry.Set(RegKey.Hub_Path, path);
            System.IO.Directory.CreateDirectory(path);
        }

        private Dictionary<string, string> GetDefaultValuesKeys(RegistryKey registryKey)
        {
            var regex = new Regex(@"^Key_(.*)");
            Dictionary<string, string> Keys = new();
            foreach (KeyValuePair<string, string> entry in Reg.Dictionary)
            {
                var key = entry.Key ?? string.Empty;
                var match = regex.Match(key);
                if (match.Success)
                {
                    var keyName = match.Groups[1].ToString();
                    if (string.IsNullOrEmpty(registryKey.GetValue(keyName)?.ToString()))
                    {
                        if (!string.IsNullOrEmpty(entry.Value?.ToString()))
                        {
                            Keys.Add(keyName, entry.Value.ToString());
                            continue;
                        }
                    }
                    Keys.Add(keyName, registryKey.GetValue(keyName)?.ToString() ?? "");
                }
            }
            return Keys;
        }
        public void Print()
        {
            string log = "";
            foreach (string key in _regDictionary.Keys)
            {
                log += key + " " + _regDictionary[key] + "\n";
            }
            LogHandler.Log(log);
        }

        public string Get(string k)
        {
            if (k == RegKey.Refresh_Token)
            {
                Crypto aes = new();
                return aes.Decrypt(_regDictionary[k]);
            }
            return _regDictionary[k];
        }

        public void Set(string k, string v)
        {
            if (k == RegKey.Refresh_Token)
            {
                Crypto aes = new();
                v = aes.Encrypt(v);
            }

            _regDictionary[k] = v;
            // Ecriture dans la registry

            SetValue(RegPath, k, v);
        }
        private void CheckAutostart()
        {
            var entryPoint = System.IO.Path.GetDirectoryName(Tools.GetExePath()) + "\\";
            try
            {
                entryPoint = GetGMARegValue("InstallDir");
            }
            catch
            {
            }


            string? processName = System.AppDomain.CurrentDomain.FriendlyName;
            entryPoint = entryPoint + processName + ".exe";



            if (processName == null)
                throw new System.Exception("Filename is null");

            RegistryKey Run = EnsureKeyExists("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            if (Tools.ParseStringToBool(Get(RegKey.Autostart)))
            {
                Run.SetValue(processName, $"\"{entryPoint}\"");

            }
            else
            {
                if (Run.GetValue(processName) != null)
                    Run.DeleteValue(processName);
            }
        }

        public string GetDefaultGMAAppFolder()
        {
            return (string?)Globals.Registry.EnsureKeyExists(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders").GetValue(Resources.App_Default_GMAHub_Folder) ?? throw new System.Exception("Could not fetch default GMA app folder");
        }

        public string GetGMARegValue(string key)
        {

            var returned = (string?)EnsureKeyExists(RegPath).GetValue(key);
            if (returned == null)
                throw new System.Exception();
            return returned;


        }

        public RegistryKey? GetRootKeyOfJenkinsUser()
        {
            string user = "jenkins";
            var reg = Microsoft.Win32.Registry.Users;

            if (reg == null)
            {
                return null;
            }

            foreach (var userKey in reg.GetSubKeyNames())
            {
                string username = "";
                try
                {
                    username = new SecurityIdentifier(userKey).Translate(typeof(NTAccount)).ToString();
                }
                catch { }
                if (username.ToLower().EndsWith(user))
                {
                    return reg.OpenSubKey(userKey);
                }
            }
            return null;
        }
    }
}
