/*
 * Control toggled by Hide and Show. Hide uses Hidden rather than Collapsed, so the control keeps
 * its layout space while invisible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace GardeNia.Window
{
    /// <summary>
    /// Logique d'interaction pour Transition.xaml
    /// </summary>
    public partial class Transition : UserControl
    {
        public Transition()
        {
            InitializeComponent();
        }

        public void Hide()
        {
            this.Visibility = Visibility.Hidden;
        }

        public void Show()
        {
            this.Visibility = Visibility.Visible;
        }
    }
}
