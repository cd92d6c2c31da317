/*
 * Code-behind for an information window that shows the executing assembly's version and closes
 * from either of its two buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Interaction logic for Info.xaml
    /// </summary>
    public partial class Info : Window
    {
        public Info()
        {
            InitializeComponent();
            // Version.ToString() prints all four parts, for example 1.2.0.0.
            versionnumber.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Behaves exactly like Cancel_Click.
        /// </summary>
        private void SaveCanvas_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }
}
