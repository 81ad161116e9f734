/*
 * Reusable control showing a title, a description and a button. Its three texts are copied into
 * the view only when it loads, so later changes to them do not show.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GardeNia.Window.Templates
{
    /// <summary>
    /// Logique d'interaction pour ButtonTemplate.xaml
    /// </summary>
    public partial class ButtonTemplate : UserControl
    {
        public String? Title { get; set; }
        public String? Description { get; set; }
        public String? ButtonText { get; set; }
        public Action<object, RoutedEventArgs>? Click { get; set; }

        public ButtonTemplate()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TitleBox.Text = Title;
            DescriptionBox.Text = Description;
            ButtonTextBlock.Text = ButtonText;

            // Attacher l'événement Click du bouton intérieur
            Button.Click += (a,b) => Click?.Invoke(a, b);
        }
    }
}
