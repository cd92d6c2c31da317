/*
 * A ContentControl that stops property value inheritance and resource lookup at itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace Beldevex.Designer.MediaExplorer
{
    public class NoInheritanceContentControl : ContentControl
    {
        public NoInheritanceContentControl()
        {
            this.InheritanceBehavior = InheritanceBehavior.SkipAllNow;
        }
    }
}
