using System.Windows;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// The start: loads the catalogue from Icons\ under the working directory and shows the icon
    /// browser over it. The generated entry method App.Main hides the Main class here, hence the
    /// qualified name.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MediaExplorer.Main.Load();
            new Window { DataContext = MediaExplorer.Main.ModelViewModel, Content = new UC_IconsList() }.Show();
        }
    }
}
