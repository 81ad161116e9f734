/*
 * Shows Text in its text block. Text is copied only when the control loads, so it must be set
 * before then to appear.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GardeNia.Window.Templates
{
    /// <summary>
    /// Logique d'interaction pour Title2Template.xaml
    /// </summary>
    public partial class Title2Template : UserControl
    {
        public string? Text { get; set; }

        public Title2Template()
        {
            InitializeComponent();
        }

        public void OnLoad(object sender, RoutedEventArgs e)
        {
            TextBlock.Text = Text;
        }
    }
}
