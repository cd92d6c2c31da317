/*
 * Shows and edits the favourite flag of the icon in Main.ModelViewModel.Icons whose Path equals
 * Main.SelectedIcon. The constructor shows the icon's name and makes only the button for the
 * action that applies visible. The click handlers change the flag and swap the buttons together.
 * Closing the window calls Main.SaveFile, so flag changes are saved at that point.
 */
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Svg;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Interaktionslogik für Tags.xaml
    /// </summary>
    public partial class Tags : Window
    {


        public Tags()
        {
            this.InitializeComponent();
            // The DataContext is the Where query itself, a sequence of matching icons rather than
            // a single icon.
            this.container.DataContext = Main.ModelViewModel.Icons.Where(a => a.Path == Main.SelectedIcon);
            this.name.Text = Main.ModelViewModel.Icons.Where(a => a.Path == Main.SelectedIcon).FirstOrDefault().Name;
            if (Main.ModelViewModel.Icons.Where(a => a.Path == Main.SelectedIcon).FirstOrDefault().Favourit)
            {
                removeFromFav.Visibility = Visibility.Visible;
                addToFav.Visibility = Visibility.Hidden;
            }
            else
            {
                removeFromFav.Visibility = Visibility.Hidden;
                addToFav.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Saving here covers every way the window closes, including exit_Click, which calls Close.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {

            Main.SaveFile();

            base.OnClosing(e);
        }

        private void addToFav_Click(object sender, RoutedEventArgs e)
        {

            Main.ModelViewModel.Icons.Where(a => a.Path == Main.SelectedIcon).FirstOrDefault().Favourit = true;
            removeFromFav.Visibility = Visibility.Visible;
            addToFav.Visibility = Visibility.Hidden;

        }

        private void removeFromFav_Click(object sender, RoutedEventArgs e)
        {
            removeFromFav.Visibility = Visibility.Hidden;
            addToFav.Visibility = Visibility.Visible;
            Main.ModelViewModel.Icons.Where(a => a.Path == Main.SelectedIcon).FirstOrDefault().Favourit = false;
        }

        private void exit_Click(object sender, RoutedEventArgs e)
        {

            this.Close();

        }
    }
}
