/*
 * Hosts the toast content defined in markup; the constructor only loads that content and adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Interaktionslogik für Toast.xaml
    /// </summary>
    public partial class Toast : UserControl
    {
        public Toast()
        {
            this.InitializeComponent();

        }

  
    }
}
