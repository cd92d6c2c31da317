/*
 * Declares a public class with no members besides an empty constructor.
 */
using System.ComponentModel;

namespace Beldevex.Designer.MediaExplorer
{
    public class VmMediaExplorerIcons 
    {
        public VmMediaExplorerIcons()
        {

        }
    }
}
