/*
 * Control with a title, a description, a path text box and a button whose clicks are forwarded to
 * ClickButton when it is set. Title and Description reach the view only on load, while Path also
 * updates the text box each time it is assigned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace GardeNia.Window.Templates
{
    /// <summary>
    /// Logique d'interaction pour DirectoryInputTemplate.xaml
    /// </summary>
    public partial class DirectoryInputTemplate : UserControl
    {

        public String? Title { get; set; }
        public String? Description { get; set; }
        public Action<object, RoutedEventArgs>? ClickButton { get; set; }

        private string _path = "";
        public String Path
        {
            get { return _path; }
            set {                 
                // Dispatcher.Invoke runs the update on the UI thread and waits for it, so Path can
                // be set from a background thread. The field is written only after the text box.
                this.Dispatcher.Invoke(()=> TextBox.Text = value);
                _path = value;
            }
        }


        public DirectoryInputTemplate()
        {
            InitializeComponent();
        }

        public void OnLoad(object sender, RoutedEventArgs e)
        {
            TitleBlock.Text = Title;
            DescriptionBlock.Text = Description;
            TextBox.Text = Path;
        }

        public void OnClickButton(object sender, RoutedEventArgs e)
        {
            if (ClickButton != null)
            {
                ClickButton(sender, e);
            }  
        }

        public void SetPath(string str)
        {
            Path = str;
        }
    }
}
