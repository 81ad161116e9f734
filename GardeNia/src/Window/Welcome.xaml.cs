/*
 * Welcome view: a control implementing IVue whose only logic, GetEVue, always returns
 * EVue.Welcome.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GardeNia.Window
{
    /// <summary>
    /// Logique d'interaction pour Welcome.xaml
    /// </summary>
    public partial class Welcome : UserControl, IVue
    {

        public Welcome() { 
            InitializeComponent();
        }

        public EVue GetEVue()
        {
            return EVue.Welcome;
        }
    }
}
