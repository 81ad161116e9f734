/*
 * Holds process-wide state: the registry handler and the tray icon, both created on first read,
 * the startup arguments, the debug flags, and a shared mutex for file-watcher work.
 */
using GardeNia.Logging;
using GardeNia.Registry;
using GardeNia.Schema;
using GardeNia.Window;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using static GardeNia.FileManager.HubBuilder;

namespace GardeNia
{
    public static class Globals
    {
        private static CustomArgs? args = null;
        private static RegistryHandler? registry = null;
        private static NotifyIcon? notifyIcon = null;

        public static RegistryHandler Registry
        {
            get
            {
                registry ??= new RegistryHandler();
                return registry;
            }
            set { registry = value; }
        }
        /// <summary>
        /// Reading Args before it is assigned throws, so the Index constructor sets it first.
        /// </summary>
        public static CustomArgs Args {
            get
            {
                if(args == null)
                {
                    throw new System.Exception("Could not access CustomArgs");
                }
                return args;
            }
            set { args = value; }
        }
        /// <summary>
        /// Calls GetHubBuilder on every read instead of caching a value here.
        /// </summary>
        public static GardeNia.FileManager.HubBuilder HubBuilder { get { return GetHubBuilder(); } }
        public static NotifyIcon NotifyIcon
        {
            get
            {
                notifyIcon ??= new NotifyIcon();

                return notifyIcon;
            }
        }
        public static Dictionary<string, string> DefaultRegKeys = Reg.Dictionary;
        
        public static bool Debug = false;
        public static bool isUnitTesting = false;
        
        /// <summary>
        /// Unnamed, so it only coordinates threads within this process.
        /// </summary>
        public static Mutex FileSystemWatcherLock = new();
    }
}
