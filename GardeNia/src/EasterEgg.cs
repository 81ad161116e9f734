/*
 * Counts logo clicks while the About view is open and reports when the configured count is
 * reached; EnterAbout starts counting, and LeaveAbout stops it and resets the count.
 */
using System.Diagnostics;

namespace GardeNia
{
    public class EasterEgg
    {
        private readonly int maxClick = int.Parse(GardeNia.Resources.App_EasterEgg_NumberClick);
        private bool OnAbout { get; set; }
        private int LogoClick { get; set; }
        public EasterEgg()
        {
            OnAbout = false;
            LogoClick = 1;
        }
        public void EnterAbout()
        {
            OnAbout = true;
        }
        public void LeaveAbout()
        {
            OnAbout = false;
            LogoClick = 1;
        }
        /// <summary>
        /// With maxClick 5, the first four clicks raise LogoClick from 1 to 5 and return false, and
        /// the fifth and every later click return true until LeaveAbout. Clicks outside About are
        /// not counted.
        /// </summary>
        public bool AddClick()
        {
            if (LogoClick >= maxClick && OnAbout)
            {
                Trace.WriteLine("[ INFO ] Click true");
                return true;
            }
            if (OnAbout)
            {
                LogoClick++;
                Trace.WriteLine($"[ INFO ] Click {LogoClick}");
                return false;
            }
            else
            {
                Trace.WriteLine($"[ INFO ] Click false");
                return false;
            }
        }
    }
}
