/*
 * Color-picking dialog that also sets a tolerance by clicking on a bar. Results go to the shared
 * Main.Tolerance and Main.NewColor, and NewColor is null after Cancel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Logique d'interaction pour WndSelectColor.xaml
    /// </summary>
    public partial class WndSelectColor : Window
    {
        public WndSelectColor()
        {
            InitializeComponent();
            // A tolerance of 0 is treated as unset and replaced by 120 before the bar and label
            // show it.
            if (Main.Tolerance == 0) Main.Tolerance = 120;
            Thresold.Value = Main.Tolerance;
            percentage.Text = Math.Round(Main.Tolerance, 0).ToString();

        }
        private void Thresold_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var p = e.GetPosition(this.Thresold).X;
            Thresold.Value = SetProgressBarValue(p);
            Main.Tolerance = Thresold.Value;
        }
        /// <summary>
        /// Maps the click's x offset to a value in proportion to the bar's width. For example, a
        /// click at 150 on a 300-wide bar with Maximum 255 gives 127.5, shown as 128.
        /// </summary>
        private double SetProgressBarValue(double mousePosition)
        {
            Thresold.Value = Thresold.Minimum;
            double percent = mousePosition / Thresold.ActualWidth;
            double newValue = percent * Thresold.Maximum;
            percentage.Text = Math.Round(newValue,0).ToString();
            return newValue;
        }
        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The cast throws unless the sender is a Rectangle filled with a SolidColorBrush.
            var rect = (Rectangle)sender;
            Main.NewColor = (SolidColorBrush)rect.Fill;
            Close();
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Main.NewColor = null;
            Close();
        }
    }
}
