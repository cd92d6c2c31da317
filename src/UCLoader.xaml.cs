using System.Windows;
using System.Windows.Controls;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Interaction logic for UCLoader.xaml
    /// </summary>
    public partial class UCLoader : UserControl
    {
        /// <summary>
        /// Layout only; this control has no code-behind behaviour.
        /// </summary>
        public UCLoader()
        {
            this.InitializeComponent();
        }

    }
}
