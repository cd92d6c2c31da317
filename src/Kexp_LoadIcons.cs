/*
 * Downloads a zip of icons into the directory Main.Dir, replaces that directory's subfolders with
 * the archive's contents while keeping any folder whose path contains "Personal", and always
 * deletes the zip afterwards. CopyDir is a separate recursive copy of one folder tree into
 * another.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using System.IO.Compression;
using Beldevex.Designer.MediaExplorer.Utils;
using System.Net;
using System;
using System.IO;

namespace Beldevex.Designer.MediaExplorer
{
    public static class Kexp_LoadIcons
    {
        const string BeldevexIconsLink = @"https://www.studio.example/wp-content/uploads/sites/4/2023/09/Icons-20230922T085603Z-001.zip";
        public async static Task Download_Pack()
        {
            // The zip is written inside the target directory itself, so that directory is created
            // first.
            string destinationzip = Path.Combine(Main.Dir, "extract.zip");

            if (!Directory.Exists(Main.Dir))
            {
                Directory.CreateDirectory(Main.Dir);
            }


            // If the download fails, the exception leaves before any folder is touched, so the
            // existing icons remain.
            using (WebClient wc = new WebClient())
            {
                await wc.DownloadFileTaskAsync(new Uri(BeldevexIconsLink), destinationzip);
            }


            // Deletion and extraction run off the calling thread. The downloaded zip is deleted
            // whether or not they succeed, and a failure reaches the caller.
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    try
                    {
                        // Only subfolders are removed; loose files directly in Main.Dir stay. The
                        // "Personal" test is case-sensitive and applies to the full path.
                        foreach (var Dircto in Directory.GetDirectories(Main.Dir))
                        {

                            if (Dircto.Contains("Personal"))
                                continue;
                            else
                            {
                                Dircto.DeleteAllContent();
                                // Directory.Delete without the recursive flag fails on a non-empty
                                // folder, so it has to follow DeleteAllContent.
                                Directory.Delete(Dircto);
                            }
                        }
                        // ExtractToDirectory throws if a file it would write already exists, for
                        // example inside a kept "Personal" folder.
                        ZipFile.ExtractToDirectory(destinationzip, Main.Dir);
                    }
                    catch (Exception)
                    {
                        File.Delete(destinationzip);
                        throw;
                    }
                }
                finally
                {
                    // Runs on success as well, so no zip is left behind.
                    File.Delete(destinationzip);
                }
            });
        }
        /// <summary>
        /// Copies files first, then recurses into each subfolder: source/a.png and source/sub/b.png
        /// become dest/a.png and dest/sub/b.png. File.Copy does not overwrite, so an existing
        /// destination file throws.
        /// </summary>
        public static void CopyDir(string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);
            string[] files = Directory.GetFiles(sourceFolder);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                File.Copy(file, dest);
            }
            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                string dest = Path.Combine(destFolder, name);
                CopyDir(folder, dest);
            }
        }


    }


}
