using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GardeNia.Window
{
    /// <summary>
    /// Logique d'interaction pour About.xaml
    /// </summary>
    public partial class About : UserControl, IVue
    {

        public About() { 
            InitializeComponent();
        }

        public EVue GetEVue()
        {
            return EVue.About;
        }
    }
}
