/*
 * Dialog that creates a personal icon folder. The location label starts at Dir\Personal, and
 * either browse button can change it. Save joins the location and the typed name and passes them
 * to Main.CreateFolder, which makes the directory and stores the folder list. It then selects the
 * new folder, rescans icons and closes with DialogResult true. Cancel closes with false, so
 * Main.AddPersonalFolder returns false.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Beldevex.Designer.MediaExplorer
{
    public partial class NewFolderWindow : System.Windows.Window
    {

        public NewFolderWindow()
        {
            InitializeComponent();
            FoldersPath.Content = System.IO.Path.Combine(Main.Dir,"Personal");
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void SaveCanvas_Click(object sender, RoutedEventArgs e)
        {
            // Only a null or empty name is rejected; a name made of spaces passes on to
            // Path.Combine.
            if ( String.IsNullOrEmpty(textBoxIconSetName.Text))
            {
                System.Windows.MessageBox.Show("A folder name is required!");
                return;
            }
            string full_name = System.IO.Path.Combine(FoldersPath.Content.ToString(),textBoxIconSetName.Text);

            Main.CreateFolder(textBoxIconSetName.Text, full_name);

            // The folder is found by name, so with duplicate names the first entry is selected.
            Main.ModelViewModel.SelectedPersonalFolder = Main.ModelViewModel.PersonalFolders.FirstOrDefault(a => a.folder == this.textBoxIconSetName.Text);

            DialogResult = true;

            // Forces a full rescan so the new folder is counted and any icons in it are listed.
            Main.LoadIcons(true);

            Main.ModelViewModel.NotifyPropertyChanged("IconsForSelectedPersonalFolder");
            Close();
        }

        /// <summary>
        /// Changes only the location; the typed name is kept.
        /// </summary>
        private void ChangeLocationButton_Click(object sender, RoutedEventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK) return;

                FoldersPath.Content = dialog.SelectedPath;
            }
        }

        private void ChangePathButton_Click(object sender, RoutedEventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK) return;


                // Splits the chosen path into location and name, e.g. C:\Art\Mine gives C:\Art and
                // Mine. A drive root has no parent, so it stays the location and the name is
                // empty, so Save asks for one.
                FoldersPath.Content = System.IO.Path.GetDirectoryName(dialog.SelectedPath) ?? dialog.SelectedPath;
                textBoxIconSetName.Text = System.IO.Path.GetFileName(dialog.SelectedPath);

            }
        }
    }
}
