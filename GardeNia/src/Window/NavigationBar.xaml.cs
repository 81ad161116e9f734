/*
 * Side navigation bar that swaps the main window's page and highlights the matching item when
 * Home, Settings, History or About is clicked. The constructor wires each item's MouseDown to a
 * handler, colours the bar from Globals.Args.PrimaryColor and shows the items that fit
 * MainHandler.Status. Every page handler calls SwitchVue, which forwards to the main window, and
 * then SwitchHighlight. SwitchButtons is public so the layout can be switched again when the
 * connection state changes, and pressing Enter in the search box loads its text in the browser of
 * Globals.NotifyIcon.Main.
 */
using GardeNia.src.Window.NavigationBar;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GardeNia.Window;

public partial class NavigationBar : UserControl
{
    public Action LogoClickAction { get; set; }

    public NavigationBar()
    {
        InitializeComponent();

        DataContext = this;

        // BrushConverter parses the colour string from the startup arguments into the bar's
        // background brush.
        Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom(Globals.Args.PrimaryColor);

        Home.MouseDown += SwitchToWelcome;
        Settings.MouseDown += SwitchToSettings;
        History.MouseDown += SwitchToHistory;
        About.MouseDown += SwitchToAbout;
        Connection.MouseDown += Connect;

        Logo.Source = Tools.CreateBitmapSourceFromBitmap(GardeNia.Resources.Img_Big_Logo);

        SwitchButtons(MainHandler.Status);
        SwitchHighlight(Home);
    }

    private void Connect(object sender, MouseButtonEventArgs e)
    {
        Globals.NotifyIcon.Connect();
    }

    public void SwitchButtons(Status s)
    {
        // Dispatcher.Invoke runs the changes on this control's UI thread and waits, so status
        // changes raised on other threads can call this.
        Dispatcher.Invoke(() =>
        {
            if (s == Status.Connected)
            {
                Connection.Visibility = Visibility.Hidden;
                Settings.Visibility = Visibility.Visible;
                History.Visibility = Visibility.Visible;
                // Hidden keeps an item's space, so About is moved: when connected it sits in row 4
                // below Settings, otherwise it takes row 2, over the hidden Settings item, just
                // under Connection in row 1.
                Grid.SetRow(About, 4);
            }
            else
            {
                Connection.Visibility = Visibility.Visible;
                Settings.Visibility = Visibility.Hidden;
                History.Visibility = Visibility.Hidden;
                Grid.SetRow(About, 2);
            }
        });
    }

    public void SwitchToWelcome(object sender, MouseButtonEventArgs e)
    {
        SwitchVue(EVue.Welcome);
        SwitchHighlight(Home);
    }

    private void SwitchToSettings(object sender, MouseButtonEventArgs e)
    {
        SwitchVue(EVue.Settings);
        SwitchHighlight(Settings);
    }

    private void SwitchToHistory(object sender, MouseButtonEventArgs e)
    {
        SwitchVue(EVue.History);
        SwitchHighlight(History);
    }

    private void SwitchToAbout(object sender, MouseButtonEventArgs e)
    {
        SwitchVue(EVue.About);
        SwitchHighlight(About);
    }

    private void OnLogoClick(object sender, MouseButtonEventArgs e)
    {
        // Runs whatever action the host assigned to LogoClickAction.
        LogoClickAction();
    }

    private void SwitchVue(EVue vue)
    {
        MainHandler.getMainWindow().SwitchVue(vue);
    }

    /// <summary>
    /// Only the four page items are cleared, so after a call the given item is the only highlighted
    /// one among them.
    /// </summary>
    public void SwitchHighlight(NavigationBarItem i)
    {
        Home.Deactivate();
        Settings.Deactivate();
        History.Deactivate();
        About.Deactivate();

        i.Activate();
    }

    private void SearchBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Return)
        {
            string url = ((TextBox)sender).Text;
            Globals.NotifyIcon.Main.LoadUrlAsync(url);
        }
    }
}
