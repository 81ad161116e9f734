using System;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;

namespace GardeNia
{
    static class InstanceHandler
    {
        static Mutex? _mutex = null;

        /// <summary>
        /// Execute given action for first instance or optionaly for others
        /// </summary>
        /// <param name="id">The id of the Mutex</param>
        /// <param name="firstInstanceFunction">Function to be executed by first instance</param>
        /// <param name="otherInstanceFunction">Function to be executed by other instances</param>
        public static void Execute(string id, Action firstInstanceFunction, Action otherInstanceFunction)
        {
            _mutex = new Mutex(true, id, out var isFirstInstance);

            if (isFirstInstance)
            {
                Trace.WriteLine(firstInstanceFunction.ToString());
                firstInstanceFunction.Invoke();
            }
            else
            {
                Task.Run(otherInstanceFunction).Wait();
                Thread.Sleep(1000);
                Environment.Exit(1);
            }
        }
    }
}
