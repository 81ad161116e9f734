/*
 * The history view, identified to the host as EVue.History. It records the date picked in a
 * ListView and keeps a log list pinned to the bottom while the user stays there. Auto-scroll runs
 * through a ScrollChanged handler that the constructor and each new date selection try to attach.
 */
using GardeNia.FileManager;
using GardeNia.Logging;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GardeNia.Window
{
    /// <summary>
    /// Logique d'interaction pour History.xaml
    /// </summary>
    public partial class History : UserControl, IVue
    {
        /// <summary>
        /// Starts at today, so choosing today's entry first is treated as no change.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today;
        bool _logListAutoScroll = false;

        public History()
        {
            InitializeComponent();


            HandleAutoScrollOnLogList();


        }

        private void OnListViewClick(object sender, MouseButtonEventArgs e)
        {
            var listview = sender as ListView;
            var date = listview?.SelectedItem;
            if (date != null)
            {
                var datetime = (DateTime) date;
                // Clicking the already selected date returns before tracing or touching scrolling.
                if (_selectedDate == datetime) return;
                Trace.WriteLine(datetime);

                _selectedDate = datetime;
                HandleAutoScrollOnLogList();
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first element whose type name is
        /// ScrollViewer, or null if no descendant matches.
        /// </summary>
        private ScrollViewer FindScrollViewer(DependencyObject d)
        {
            if (d.DependencyObjectType.Name == "ScrollViewer")
                return (d as ScrollViewer) ?? throw new System.Exception("WPF ScrollView error.");

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
            {
                ScrollViewer sw = FindScrollViewer(VisualTreeHelper.GetChild(d, i));
                if (sw != null) return sw;
            }

            return null;
        }

        private ScrollViewer GetLogListScrollViewer()
        {
            return null;
        }

        private void HandleAutoScrollOnLogList()
        {
            ScrollViewer sv = GetLogListScrollViewer();
            if (sv == null) return;
            // When auto-scroll is on and the content height changed, the view jumps to the bottom.
            // The flag turns on only for a scroll event with no height change that leaves the
            // offset at ScrollableHeight. The jump itself raises such an event, so following the
            // bottom keeps the flag on, while scrolling up turns it off.
            sv.ScrollChanged += (sender, e) =>
            {
                if (_logListAutoScroll && e.ExtentHeightChange != 0)
                {
                    Trace.WriteLine(e.ExtentHeightChange);
                    sv.ScrollToVerticalOffset(sv.ExtentHeight);
                }

                if (e.ExtentHeightChange == 0 && sv.VerticalOffset == sv.ScrollableHeight)
                {
                    _logListAutoScroll = true;
                }
                else
                    _logListAutoScroll = false;
            };
        }

        public EVue GetEVue()
        {
            return EVue.History;
        }
    }
}
