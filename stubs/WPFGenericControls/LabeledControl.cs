// Stand-in for LabeledControl of the WPFGenericControls library (not served by any registry
// here): a plain content container.
using System.Windows.Controls;

namespace WPFGenericControls
{
    public class LabeledControl : ContentControl
    {
    }
}
