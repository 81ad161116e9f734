using System.Diagnostics;

namespace GardeNia
{
    public class EasterEgg
    {
        private readonly int maxClick = int.Parse(GardeNia.Resources.App_EasterEgg_NumberClick);
        private bool OnAbout { get; set; }
        private int LogoCLick { get; set; }
        public EasterEgg()
        {
            OnAbout = false;
            LogoCLick = 1;
        }
        public void EnterAbout()
        {
            OnAbout = true;
        }
        public void LeaveAbout()
        {
            OnAbout = false;
            LogoCLick = 1;
        }
        public bool AddClick()
        {
            if (LogoCLick >= maxClick && OnAbout)
            {
                Trace.WriteLine("[ INFO ] Click true");
                return true;
            }
            if (OnAbout)
            {
                LogoCLick++;
                Trace.WriteLine($"[ INFO ] Click {LogoCLick}");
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
