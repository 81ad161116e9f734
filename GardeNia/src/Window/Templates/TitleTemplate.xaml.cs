/*
 * Code-behind for a user control that holds one named TextBlock.
 */
using System.Windows.Controls;

namespace GardeNia.Window.Templates;

/// <summary>
/// Logique d'interaction pour TitleTemplate.xaml
/// </summary>
public partial class TitleTemplate : UserControl
{
    public TitleTemplate()
    {
        InitializeComponent();
    }
}
