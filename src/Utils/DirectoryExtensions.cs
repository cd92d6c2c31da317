/*
 * Filesystem helpers that delete, move, copy, create and inspect directories. Methods returning
 * bool put their failure text in LastError, and each one starts by replacing it with a fresh
 * Error. Nested calls such as CopyAllFiles or DeleteIfExists replace it too, so read it right
 * after the failing call. MoveToRecycleBin and GetTemporaryDirectory return a MethodResult
 * instead. Recursive deletion alternates between DeleteIfExists and DeleteAllContent, and
 * recursive copying calls CopyAllContentOfDirectory once per nested folder.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    public static class DirectoryExtensions
    {
        private static StaticErrors errors = new StaticErrors();

        /// <summary>
        /// The setter is private, so only this class resets or fills this error.
        /// </summary>
        public static Error LastError
        {
            get { return errors.GetValue(); }
            private set { errors.SetValue(value); }
        }

        /// <summary>
        /// Returns true when the directory is gone afterwards or never existed. When recursive is
        /// set, DeleteAllContent first empties the directory, passing force on to the file
        /// deletions. A non-recursive Delete then removes the directory itself. If a file survived,
        /// that Delete throws and the method returns false with the exception text in LastError. A
        /// directory that is a link is not emptied through the link.
        /// </summary>
        public static bool DeleteIfExists(string directory, bool recursive = true, bool force = false)
        {
            LastError = new Error();
            try
            {
                if (Directory.Exists(directory))
                {
                    if (recursive)
                    {
                        if (DeleteAllContent(directory, force: force))
                            Directory.Delete(directory);
                        else
                            return false;
                    }
                    else
                    {
                        Directory.Delete(directory, recursive);
                    }
                }
            }
            catch (Exception ex)
            {
                LastError.Add("Error deleting directory." + Environment.NewLine + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the Visual Basic FileSystem API, which can show progress and confirmation dialogs.
        /// An empty or missing path returns an Error without touching the disk. Any exception
        /// becomes the Error in the result; this includes the one raised when the user cancels a
        /// dialog.
        /// </summary>
        public static MethodResult<bool> MoveToRecycleBin(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return new Error("The specified path cannot be empty.");

            if (!Directory.Exists(path))
                return new Error("The specified path doesn't exist.");

            try
            {
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(path, UIOption.AllDialogs, RecycleOption.SendToRecycleBin);
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }

            return true;
        }

        /// <summary>
        /// The checks run in order and stop at the first failure: empty source, empty target,
        /// missing source, then an existing target. The target therefore must not exist yet.
        /// Exceptions from Directory.Move, such as a move across volumes, are caught into
        /// LastError.
        /// </summary>
        public static bool Move(string sourceDirName, string destDirName)
        {
            LastError = new Error();

            if (string.IsNullOrEmpty(sourceDirName))
            {
                LastError.Add("Source Path cannot be empty.");
                return false;
            }
            else if (string.IsNullOrEmpty(destDirName))
            {
                LastError.Add("Target Path cannot be empty.");
                return false;
            }
            else if (!Directory.Exists(sourceDirName))
            {
                LastError.Add("Source Path doesn't exist.");
                return false;
            }
            else if (Directory.Exists(destDirName))
            {
                LastError.Add("Target Path already exist.");
                return false;
            }

            try
            {
                if (sourceDirName != destDirName)
                    Directory.Move(sourceDirName, destDirName);
            }
            catch (Exception ex)
            {
                LastError.Add("Error moving directory." + Environment.NewLine + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies only the files directly inside sourcePath; subfolders are not visited. Each copy
        /// keeps the file name under targetPath, e.g. in\a.png goes to out\a.png. The first
        /// conflict or failure returns false, and files copied before it stay in place.
        /// </summary>
        public static bool CopyAllFiles(string sourcePath, string targetPath,
            string searchPattern = "*", bool overwrite = false, Func<string, bool> toCopy = null)
        {
            LastError = new Error();

            if (string.IsNullOrEmpty(sourcePath))
            {
                LastError.Add("Source Path cannot be empty.");
                return false;
            }
            else if (string.IsNullOrEmpty(targetPath))
            {
                LastError.Add("Target Path cannot be empty.");
                return false;
            }
            else if (!Directory.Exists(sourcePath))
            {
                LastError.Add("Source Path doesn't exist.");
                return false;
            }

            if (!Directory.Exists(targetPath))
                if (Directory.CreateDirectory(targetPath) == null)
                {
                    LastError.Add("Error creating Target Path.");
                    return false;
                }

            string[] filePaths = Directory.GetFiles(sourcePath, searchPattern);
            foreach (string file in filePaths)
            {
                string targetFile = Path.Combine(targetPath, Path.GetFileName(file));
                if (toCopy == null || toCopy(file))
                {
                    // With overwrite, the existing target is deleted first, then copied with
                    // overwrite false. Without overwrite, one existing target aborts the whole
                    // copy.
                    if (File.Exists(targetFile))
                    {
                        if (overwrite)
                            FileExtensions.DeleteIfExists(targetFile, false);
                        else
                        {
                            LastError.Add("Error copying <" + file + "> to <" + targetPath + ">." + Environment.NewLine + "File already exists.");
                            return false;
                        }
                    }

                    if (!FileExtensions.Copy(file, targetFile, false))
                    {
                        LastError.Add("Error copying <" + file + "> to <" + targetPath + ">." + Environment.NewLine + (string)FileExtensions.LastError);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds sourcePath's tree under targetPath. Matching files go through CopyAllFiles,
        /// which is skipped when none match. Each subfolder that toCopy accepts is created and
        /// copied by a recursive call with the same searchPattern and overwrite. Exceptions are
        /// caught and reported as false.
        /// </summary>
        public static bool CopyAllContentOfDirectory(string sourcePath, string targetPath,
            string searchPattern = "*", bool overwrite = false, Func<string, bool> toCopy = null)
        {
            LastError = new Error();

            if (string.IsNullOrEmpty(sourcePath))
            {
                LastError.Add("Source Path cannot be empty.");
                return false;
            }
            else if (string.IsNullOrEmpty(targetPath))
            {
                LastError.Add("Target Path cannot be empty.");
                return false;
            }
            else if (!Directory.Exists(sourcePath))
            {
                LastError.Add("Source Path doesn't exist.");
                return false;
            }

            if (!Directory.Exists(targetPath))
                if ((toCopy == null || toCopy(targetPath)))
                    if (Directory.CreateDirectory(targetPath) == null)
                    {
                        LastError.Add("Error creating Target Path.");
                        return false;
                    }

            try
            {
                var files = Directory.GetFiles(sourcePath, searchPattern);
                if (files.Length > 0)
                    if (!CopyAllFiles(sourcePath, targetPath, searchPattern, overwrite))
                        return false;

                // Subfolders are enumerated without searchPattern, so the pattern filters only
                // file names at every level.
                var directories = Directory.EnumerateDirectories(sourcePath);
                foreach (var item in directories)
                {
                    var targetDirectory = Path.Combine(targetPath, Path.GetFileName(item));
                    if (toCopy == null || toCopy(item))
                    {
                        if (!CreateDirectoryIfNotExists(targetDirectory))
                        {
                            LastError.Add("Error creating Directory.");
                            return false;
                        }

                        if (!CopyAllContentOfDirectory(item, targetDirectory, searchPattern, overwrite))
                            return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LastError.Add("Error Copying directories." + Environment.NewLine + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Empties sourcePath but keeps the folder itself. Matching files that toDelete accepts are
        /// deleted, and a file that fails is skipped. Matching subfolders are removed whole through
        /// DeleteIfExists, which recurses back here. The first subfolder that can't be removed
        /// returns false. searchPattern applies to folder names too, so non-matching folders stay.
        /// </summary>
        public static bool DeleteAllContent(this string sourcePath, string searchPattern = "*", Func<string, bool> toDelete = null, bool force = false)
        {
            LastError = new Error();

            if (string.IsNullOrEmpty(sourcePath))
            {
                LastError.Add("Source Path cannot be empty.");
                return false;
            }
            else if (!Directory.Exists(sourcePath))
            {
                LastError.Add("Source Path doesn't exist.");
                return false;
            }

            // A symbolic link or junction reports success and nothing is deleted, so deletion
            // never follows a link into its target.
            if (IsSymbolic(sourcePath))
                return true;

            List<string> files = Directory.GetFiles(sourcePath, searchPattern).ToList();
            foreach (var item in files)
            {
                if (toDelete == null || toDelete(item))
                {
                    if (!FileExtensions.DeleteIfExists(item, force))
                    {
                        continue;
                    }
                }
            }

            foreach (var item in Directory.GetDirectories(sourcePath, searchPattern))
            {
                if (toDelete == null || toDelete(item))
                    if (!DeleteIfExists(item, force: force))
                    {
                        LastError.Add(LastError);
                        return false;
                    }
            }

            return true;
        }


        /// <summary>
        /// ReparsePoint is set on symbolic links and junctions. FileInfo reads this attribute for a
        /// directory path too.
        /// </summary>
        private static bool IsSymbolic(string path)
        {
            FileInfo pathInfo = new FileInfo(path);
            return pathInfo.Attributes.HasFlag(FileAttributes.ReparsePoint);
        }


        /// <summary>
        /// Creates any missing parent folders as well. Unlike CreateDirectoryIfNotExists, it fails
        /// when the path already exists.
        /// </summary>
        public static bool CreateDirectory(string path)
        {
            LastError = new Error();

            if (string.IsNullOrEmpty(path))
            {
                LastError.Add("Path cannot be empty.");
                return false;
            }
            else if (Directory.Exists(path))
            {
                LastError.Add("Path already exists.");
                return false;
            }

            try
            {
                if (Directory.CreateDirectory(path) == null)
                {
                    LastError.Add("Error creating directory." + Environment.NewLine);
                    return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                LastError.Add("Error creating directory." + Environment.NewLine + ex.ToString());
                return false;
            }
        }

        public static bool CreateDirectoryIfNotExists(string path)
        {
            if (Directory.Exists(path))
                return true;

            return CreateDirectory(path);
        }

        /// <summary>
        /// GetTempFileName creates an empty file with a unique name. That file is deleted and
        /// replaced by a folder of the same name, so the folder name is unique.
        /// </summary>
        public static MethodResult<string> GetTemporaryDirectory()
        {
            try
            {
                var tempFolder = Path.GetTempFileName();
                File.Delete(tempFolder);
                Directory.CreateDirectory(tempFolder);
                return tempFolder;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Copies sourceDir as a subfolder of the existing targetDir, e.g. Copy(a\icons, b) fills
        /// b\icons. If sourceDir ends with a separator, its file name is empty, so its content
        /// lands directly in targetDir.
        /// </summary>
        public static bool Copy(string sourceDir, string targetDir)
        {
            LastError = new Error();

            if (string.IsNullOrWhiteSpace(sourceDir))
            {
                LastError.Add("Source folder cannot be empty.");
                return false;
            }

            if (string.IsNullOrWhiteSpace(targetDir))
            {
                LastError.Add("Target folder cannot be empty.");
                return false;
            }

            if (!Directory.Exists(sourceDir))
            {
                LastError.Add("Source folder doesn't exists.");
                return false;
            }

            if (!Directory.Exists(targetDir))
            {
                LastError.Add("Target folder doesn't exists.");
                return false;
            }

            if (!CreateDirectoryIfNotExists(Path.Combine(targetDir, Path.GetFileName(sourceDir))))
                return false;

            if (!CopyAllContentOfDirectory(sourceDir, Path.Combine(targetDir, Path.GetFileName(sourceDir)), "*"))
                return false;

            return true;
        }

        /// <summary>
        /// Returns false for a missing folder, and also for one holding any file or subfolder.
        /// </summary>
        public static bool IsEmpty(string targetFolder)
        {
            return Directory.Exists(targetFolder)
                && !Directory.EnumerateFiles(targetFolder).Any()
                && !Directory.EnumerateDirectories(targetFolder).Any();
        }
    }
}
