/*
 * Control that shows Text in its text block. Text is copied once when the control loads, so
 * changes made after that are not displayed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GardeNia.Window.Templates
{
    /// <summary>
    /// Logique d'interaction pour TextBlockTemplate.xaml
    /// </summary>
    public partial class TextBlockTemplate : UserControl
    {
        public string? Text { get; set; }

        public TextBlockTemplate()
        {
            InitializeComponent();
        }
        public void OnLoad(object sender, RoutedEventArgs e)
        {
            TextBlock.Text = Text;
        }
    }
}
