/*
 * A drop-down control for picking an EAuthority. Each value except the current one becomes a
 * button, and the current one is shown as the menu title. Clicking a button sets Authority, which
 * rebuilds the list and, after the first assignment, passes the new value to
 * MainHandler.ChangeAuthority. The list opens on click and collapses when the mouse leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GardeNia.Window {
    /// <summary>
    /// Logique d'interaction pour EasterEgg.xaml
    /// </summary>
    public partial class EasterEgg : UserControl {

        public EAuthority Authority {
            get { return authority;  }
            set {
                authority = value;
                GenerateListBoxEntries();
                // Main's constructor makes the first assignment, so that one only builds the list;
                // every later change is reported with ChangeAuthority.
                if(firstInit) firstInit=false ;
                else MainHandler.ChangeAuthority( authority ,true);
            }
        }

        private bool firstInit = true;
        private EAuthority authority;

        public EasterEgg()
        {
            InitializeComponent();
        }

        private void OnClick(object sender, EventArgs e) 
        {
            ListBox.Visibility = Visibility.Visible;
            System.Diagnostics.Trace.WriteLine($"Easter Egg Visibility : {Authority}"); 
        }

        private void OnMouseLeave(object sender, EventArgs e) {

            ListBox.Visibility = Visibility.Collapsed; 
        }

        private void GenerateListBoxEntries()
        { 
            ListBox.Items.Clear();
            AddField(EAuthority.Production, GardeNia.Resources.UI_EasterEgg_Text_Production);
            AddField(EAuthority.Demo, GardeNia.Resources.UI_EasterEgg_Text_Demo);
            AddField(EAuthority.Recette, GardeNia.Resources.UI_EasterEgg_Text_Recette);
            AddField(EAuthority.Sandbox, GardeNia.Resources.UI_EasterEgg_Text_Sandbox);
        }

        /// <summary>
        /// The current authority gets no button. Instead its name plus a down arrow becomes the
        /// MenuName text, so the list never offers the value already in use.
        /// </summary>
        private void AddField(EAuthority auth, string text) 
        {
            if (Authority != auth)
            {
                TextBlock tmpTb = new TextBlock();
                tmpTb.Text = text;
                Button button = new Button();
                button.Content = tmpTb;
                // Each lambda captures its own auth. Clicking sets Authority, and the setter
                // clears and rebuilds the list, which removes the clicked button.
                button.Click += (object s, RoutedEventArgs e) => { Authority = auth; };
                ListBox.Items.Add(button); 
            }
            else 
            {
                MenuName.Text = $"{auth} ⮟"; 
            } 
        }
    }
} 
