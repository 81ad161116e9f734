/*
 * One item of the side navigation bar: shows its label, set in NavigationBar.xaml, and is
 * highlighted while its page is the one shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GardeNia.src.Window.NavigationBar;

public partial class NavigationBarItem : UserControl
{
    private static readonly Brush Highlight = new SolidColorBrush(Color.FromArgb(64, 255, 255, 255));

    public string Label
    {
        get => LabelBlock.Text;
        set => LabelBlock.Text = value;
    }

    public NavigationBarItem()
    {
        InitializeComponent();
    }

    public void Activate()
    {
        Background = Highlight;
        LabelBlock.FontWeight = FontWeights.Bold;
    }

    public void Deactivate()
    {
        Background = Brushes.Transparent;
        LabelBlock.FontWeight = FontWeights.Normal;
    }
}
