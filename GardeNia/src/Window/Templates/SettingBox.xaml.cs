/*
 * Checkbox control with a title and a description that recolours itself on check and uncheck, then
 * forwards the event to the Checked or Unchecked callback if one is set. It starts in the
 * unchecked colours with the checkbox enlarged. Title and Description write to their text blocks
 * as soon as they are set, and OnLoad writes the stored values again.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GardeNia.Window.Templates
{
    /// <summary>
    /// Logique d'interaction pour SettingBox.xaml
    /// </summary>
    public partial class SettingBox : UserControl
    {
        public Action<object, RoutedEventArgs>? Checked { get; set; }
        public Action<object, RoutedEventArgs>? Unchecked { get; set; }

        private string _title = "";
        public string Title
        {
            get { return _title; }
            set {
                TitleBlock.Text = value;
                _title = value;
            }
        }
        private string _description = "";
        public string Description
        {
            get { return _description; }
            set
            {
                DescriptionBlock.Text = value;
                _description = value;
            }
        }


        public SettingBox()
        {
            InitializeComponent();
            SetUncheckedTheme();
            // Scales the checkbox to 130% about its centre, so it grows evenly on every side
            // instead of from its top-left corner.
            var scaleTransform = new ScaleTransform(1.3, 1.3);
            CheckBox.RenderTransformOrigin = new Point(0.5, 0.5);
            CheckBox.RenderTransform = scaleTransform;
            // These run before any object initializer can set the properties, so they always log
            // empty strings.
            Trace.WriteLine(Title);
            Trace.WriteLine(Description);
        }
        public void OnLoad(object sender, RoutedEventArgs e)
        {
            TitleBlock.Text = _title;
            DescriptionBlock.Text = _description;
        }

        public void OnChecked(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("Checbox checked");
            // The theme changes before the callback runs, so a callback already sees the checked
            // colours.
            SetCheckedTheme();
            if (Checked != null)
            {
                Checked(sender, e);
            }
            Trace.WriteLine(Title);
            Trace.WriteLine(Description);
        }

        public void OnUnchecked(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("Checbox unchecked");
            SetUncheckedTheme();
            if (Unchecked != null)
            {
                Unchecked(sender, e);
            }
        }


        public void SetCheckedTheme()
        {
            CheckBox.Background = new SolidColorBrush(Color.FromRgb(28, 186, 81));
            CheckBox.BorderBrush = new SolidColorBrush(Color.FromRgb(28, 186, 81));
        }

        /// <summary>
        /// Unchecked uses a light fill with a darker border, while the checked theme uses one
        /// colour for both.
        /// </summary>
        public void SetUncheckedTheme()
        {
            CheckBox.Background = new SolidColorBrush(Color.FromRgb(217, 221, 218));
            CheckBox.BorderBrush = new SolidColorBrush(Color.FromRgb(83, 83, 83));
        }
    }
}
