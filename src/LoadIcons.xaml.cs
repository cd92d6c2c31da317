using System.Windows;
using System.Windows.Controls;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Interaction logic for LoadIcons.xaml
    /// </summary>
    public partial class LoadIcons : UserControl
    {
        /// <summary>
        /// Only loads the XAML markup; the control adds no behaviour.
        /// </summary>
        public LoadIcons()
        {
            InitializeComponent();
        }
    }
}
