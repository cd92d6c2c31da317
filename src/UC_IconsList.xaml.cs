/*
 * Handles mouse clicks on the SVG icons shown in this list: a double-click opens the clicked icon
 * in a modal editor window, and a single click starts a file drag of it. Before the drag, an SVG
 * is rendered to a square PNG in the temp folder at the size typed in IconsSizeToExport, and that
 * copy is deleted once the drop ends.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Beldevex.Designer.MediaExplorer
{
    public partial class UC_IconsList : UserControl
    {
        public UC_IconsList()
        {
            InitializeComponent();
        }

        // MouseDown event on icon
        private void SvgViewbox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // The clicked viewbox's DataContext is the Icon it shows, and its Path points at the
            // file on disk.
            Icon data = (sender as SharpVectors.Converters.SvgViewbox).DataContext as Icon;
            string iconPath = data.Path;
            string iconPath2 = iconPath;

            int dim;
            // If the size box does not hold a whole number, dim stays 0.
            int.TryParse(IconsSizeToExport.Text.ToString(), out dim);

            if (e.ClickCount == 2)
            {

                Window window = new Window() { Width = 954, Height = 699, Topmost = true, WindowStyle = WindowStyle.None, WindowStartupLocation = WindowStartupLocation.CenterScreen, ResizeMode = ResizeMode.NoResize };
                Main.SelectedIcon = data.Name;
                Main.ModelViewModel.SelectedIcon = data;
                UC_Editor pg = new UC_Editor(window, iconPath, false);
                window.Content = pg;
                // ShowDialog blocks until the borderless editor window is closed.
                window.ShowDialog();
            }
            else
            {
                // If the file is missing, a single click does nothing.
                if (File.Exists(iconPath) )
                {
                    try
                    {
                        // The check is case-sensitive, so only a lower-case ".svg" is converted,
                        // and any other file is dragged as it is.
                        if (Path.GetExtension(iconPath2) == ".svg")
                        {
                            iconPath2 = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(iconPath));
                            // The size goes into the file name, e.g. "star" at 64 becomes
                            // "star_64.png" in the temp folder, so no PNG of the icon's folder is
                            // overwritten or deleted.
                            iconPath2 = iconPath2 + string.Format("_{0}.png", dim);
                            Main.SvgToPng(iconPath, iconPath2, dim, dim);
                        }

                        string[] files = new string[1];
                        files[0] = iconPath2;
                        DataObject dataObject = new DataObject(DataFormats.FileDrop, files);

                        // DoDragDrop returns only after the drop ends, so the temp PNG exists for
                        // the whole drag.
                        DragDrop.DoDragDrop(e.Source as DependencyObject, dataObject, DragDropEffects.Copy);

                        // Only a converted temp PNG differs from the source path, so the icon's
                        // own file is never deleted.
                        if (iconPath2 != iconPath)
                            File.Delete(iconPath2);
                    }
                    catch (Exception ex)
                    {
                        // Conversion, drag or delete errors are shown in a message box and go no
                        // further.
                        MessageBox.Show(ex.Message);
                    }

                }
               
            }

   
        }
    }
}
