/*
 * Static helpers for file-system work: path comparison, deleting, copying, moving, setting
 * attributes, reading and writing text, sending files to the Recycle Bin, shell icons and
 * thumbnails, and SHA-256 content comparison. The bool-returning operations catch exceptions and
 * add the failure text to LastError instead of throwing. DeleteIfExists, Copy, Move and
 * SetAttribute first replace LastError with a fresh Error, so after the call it describes only
 * that call. LastError is kept in a shared StaticErrors holder. Move relies on DeleteIfExists, and
 * AreFileContentsEqual relies on GetFileHash.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    public static class FileExtensions
    {
        /// <summary>
        /// Shared holder behind LastError; its factory supplies an empty Error when LastError is
        /// read before any operation has set one.
        /// </summary>
        private static StaticErrors errors = new StaticErrors();
        /// <summary>
        /// Both paths must be non-blank and normalize to the same string; blank input returns false
        /// before NormalizePath runs, while a path the Uri constructor rejects throws out of here.
        /// </summary>
        public static bool ComparePath(string path1, string path2) => !string.IsNullOrWhiteSpace(path1) && !string.IsNullOrWhiteSpace(path2) && NormalizePath(path1) == NormalizePath(path2);
        public static string NormalizePath(string path) => Path.GetFullPath(new Uri(path).LocalPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).ToUpperInvariant();
        /// <summary>
        /// Returns true when the file is absent afterwards, including when it never existed; any
        /// failure returns false with its text in LastError.
        /// </summary>
        public static bool DeleteIfExists(string file, bool force = false)
        {
            LastError = new Error();
            try
            {
                if (File.Exists(file))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // A read-only file makes File.Delete throw UnauthorizedAccessException;
                        // with force the attributes are reset to Normal and the delete is tried
                        // once more, and a second failure falls to the outer catch.
                        if (force)
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                        else throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                LastError.Add("Error deleting file.\r\n" + ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// When destiny is an existing directory, the file is copied into it under the source's
        /// name, so source "a\x.png" and directory "out" give "out\x.png"; otherwise destiny is the
        /// full target path.
        /// </summary>
        public static bool Copy(string source, string destiny, bool overwrite = false)
        {
            LastError = new Error();
            try
            {
                if (Directory.Exists(destiny)) File.Copy(source, Path.Combine(destiny, Path.GetFileName(source)), overwrite);
                else File.Copy(source, destiny, overwrite);
            }
            catch (Exception ex)
            {
                LastError.Add("Error copying file.\r\n" + ex.ToString());
                return false;
            }
            return true;
        }
        public static string[] GetFiles(string path, string searchPattern = null)
        {
            // A missing directory yields an empty array rather than an exception; patterns joined
            // with ';', such as "*.png;*.svg", are searched one by one and the results
            // concatenated in pattern order.
            if (!Directory.Exists(path)) return new string[] { };
            else if (searchPattern == null) return Directory.GetFiles(path);
            else if (searchPattern.Contains(";")) return searchPattern.Split(';').SelectMany(p => Directory.GetFiles(path, p)).ToArray();
            else return Directory.GetFiles(path, searchPattern);
        }
        public static bool Move(string source, string destiny)
        {
            LastError = new Error();
            try
            {
                // File.Move fails when the target exists, so the target is removed first, unless it
                // is the source itself. DeleteIfExists replaces LastError, so on failure LastError
                // holds the delete error.
                if (!string.Equals(Path.GetFullPath(source), Path.GetFullPath(destiny), StringComparison.OrdinalIgnoreCase) && !DeleteIfExists(destiny)) return false;
                File.Move(source, destiny);
            }
            catch (Exception ex)
            {
                LastError.Add("Error moving file.\r\n" + ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// File.SetAttributes replaces the whole attribute set, so passing ReadOnly alone also
        /// clears flags such as Hidden.
        /// </summary>
        public static bool SetAttribute(string source, FileAttributes attribute)
        {
            LastError = new Error();
            try
            {
                File.SetAttributes(source, attribute);
            }
            catch (Exception ex)
            {
                LastError.Add("Error Setting attribute of file.\r\n" + ex.ToString());
                return false;
            }
            return true;
        }
        public static bool WriteAllText(string path, string contents)
        {
            try
            {
                if (!WriteAllText(path, contents, System.Text.Encoding.Default)) return false;
            }
            catch (Exception ex)
            {
                LastError.Add("Error writing all text to file.\r\n" + ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the text, or null on failure with the message added to LastError, so callers
        /// must check for null.
        /// </summary>
        public static string ReadAllText(string path, System.Text.Encoding encoding)
        {
            try
            {
                return File.ReadAllText(path, encoding);
            }
            catch (Exception ex)
            {
                LastError.Add("Error reading all text to file.\r\n" + ex.ToString());
                return null;
            }
        }
        public static bool WriteAllText(string path, string contents, System.Text.Encoding encoding)
        {
            try
            {
                File.WriteAllText(path, contents, encoding);
            }
            catch (Exception ex)
            {
                LastError.Add("Error writing all text to file.\r\n" + ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Blank or missing paths come back as an Error before the shell is involved; true and
        /// Error values both reach the caller through MethodResult&lt;bool&gt;'s implicit
        /// conversions.
        /// </summary>
        public static MethodResult<bool> MoveToRecycleBin(string path)
        {
            if (String.IsNullOrWhiteSpace(path)) return new Error("The specified path cannot be empty.");
            else if (!System.IO.File.Exists(path)) return new Error("The specified path doesn't exist.");
            try
            {
                // AllDialogs lets the shell show its own dialogs, and SendToRecycleBin moves the
                // file to the Recycle Bin instead of removing it outright.
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(path, Microsoft.VisualBasic.FileIO.UIOption.AllDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
            }
            catch (Exception ex) { return new Error(ex); }
            return true;
        }
        /// <summary>
        /// A missing file gets the generic system WinLogo icon; otherwise the shell's associated
        /// icon is extracted, converted, and disposed by the using block.
        /// </summary>
        public static ImageSource GetFileTypeThumbnail(string file)
        {
            if (!System.IO.File.Exists(file)) return ToImageSource(System.Drawing.SystemIcons.WinLogo);
            using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(file))
                return ToImageSource(icon);
        }

        public static System.Windows.Media.Imaging.BitmapSource GetThumbnail(string file)
        {
            if (!System.IO.File.Exists(file)) return null;
            var shellImg = Microsoft.WindowsAPICodePack.Shell.ShellFile.FromFilePath(file);
            return shellImg.Thumbnail.BitmapSource;
        }
        public static System.Windows.Media.ImageSource ToImageSource(System.Drawing.Icon icon)
        {
            var imageSource = Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            return imageSource;
        }
        /// <summary>
        /// Returns "" for a blank or missing path; otherwise the SHA-256 digest as BitConverter
        /// text, 32 bytes written as 64 hex digits joined by dashes, 95 characters in all.
        /// </summary>
        public static string GetFileHash(string file)
        {
            if (string.IsNullOrWhiteSpace(file) || !System.IO.File.Exists(file)) return "";
            using (var sha256 = SHA256.Create())
            using (var stream = System.IO.File.OpenRead(file))
                return BitConverter.ToString(sha256.ComputeHash(stream));
        }
        /// <summary>
        /// The File.Exists checks are needed because GetFileHash returns "" for a missing file, so
        /// two missing files would otherwise compare as equal.
        /// </summary>
        public static bool AreFileContentsEqual(string fi1, string fi2) => File.Exists(fi1) && File.Exists(fi2) && string.Compare(FileExtensions.GetFileHash(fi1), FileExtensions.GetFileHash(fi2)) == 0;
        /// <summary>
        /// Error recorded by the most recent operation that reset it; only this class can replace
        /// it.
        /// </summary>
        public static Error LastError
        {
            get
            {
                return errors.GetValue();
            }
            private set
            {
                errors.SetValue(value);
            }
        }
    }
}
