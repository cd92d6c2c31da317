/*
 * Static hub for a media explorer: it holds the shared ModelViewModel and the folder paths, builds
 * the icon catalog, and stores app data under the working directory. Load first calls LoadFolders,
 * which reads personal folders from MyFolders.xml and treats each subdirectory of Dir as a
 * built-in folder. The icon scan walks both of those lists, so folders must be loaded before it
 * runs. The scan adds each file through AddIcon, renders a 64x64 PNG for any SVG that lacks one,
 * and writes the catalog to Icon.xml, which LoadIcons reads back on later runs. Alerts, recent
 * colours, sounds, notifications and SVG fill colour reading are separate helpers over the same
 * paths.
 */
#define DEBUG

using Beldevex.Designer.MediaExplorer.model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Svg;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xaml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ToolTip = System.Windows.Controls.ToolTip;

namespace Beldevex.Designer.MediaExplorer
{
    public static class Main
    {
        private static ModelViewModel modelViewModel;

        /// <summary>
        /// Paths are resolved against the process's current working directory, not the executable's
        /// folder; with a working directory of C:\App, RootDir is C:\App\, Dir is C:\App\Icons\ and
        /// UserDir is C:\App\Icons\Personal without a trailing separator.
        /// </summary>
        static Main()
        {
            RootDir = System.IO.Path.GetFullPath(".\\");
            Dir = System.IO.Path.GetFullPath(".\\") + "Icons\\";
            UserDir = System.IO.Path.GetFullPath(".\\") + "Icons\\Personal";
            isAwaitingIcon = false;
            ModelViewModel = new ModelViewModel();
        }

        public static ModelViewModel ModelViewModel

        {
            get
            {
                return modelViewModel;
            }
            set
            {
                modelViewModel = value;
            }
        }

        public static string SaveExtension { get { return ".kme"; } }

        public static string RootDir;

        public static string Dir;

        public static string UserDir;

        public static Alerts MyAlerts { get; set; }

        public static Queue<string> RecenteColors { get; set; }

        public static SolidColorBrush NewColor { get; set; }

        public static double Tolerance { get; set; }

        public static string SelectedIconFolder { get; set; }

        public static string SelectedPersonalIconFolder { get; set; }

        public static string SelectedIcon { get; set; }

        public static ObservableCollection<Icon> Sounds { get; set; }

        public static ObservableCollection<iconpacks> IconPacks { get; set; }
        public static bool isAwaitingIcon;

        public static void Load()
        {
            LoadFolders();

            // Create_icons_list returns at its first await and queues the scan on the calling
            // thread's dispatcher at background priority, so when Load runs on the UI thread the
            // scan runs only after the lines below have run and Load has returned.
            if (ModelViewModel.Icons.Count == 0)
                Create_icons_list(true);

            // The first built-in folder and the first personal folder are selected, if there are
            // any, so the bound views start with a folder chosen.
            if (ModelViewModel.Folders.Count() > 0)
                ModelViewModel.SelectedFolder = ModelViewModel.Folders.FirstOrDefault();

            if (ModelViewModel.PersonalFolders.Count() > 0)
                ModelViewModel.SelectedPersonalFolder = ModelViewModel.PersonalFolders.FirstOrDefault();

            // GetDefaultView returns the one shared default view of this Icons collection, so the
            // filter also applies to every other binding that uses that default view; with no
            // personal folder selected the ?. yields null and only icons whose Folder is null
            // pass.
            ModelViewModel.ICVPersonalIcons = CollectionViewSource.GetDefaultView(ModelViewModel.Icons);
            ModelViewModel.ICVPersonalIcons.Filter = item => (item as Icon).Folder == ModelViewModel.SelectedPersonalFolder?.folder;

        }

        /// <summary>
        /// Creates the directory (an existing one is not an error), registers it as a personal
        /// folder and writes MyFolders.xml at once; a name already in the list is added again as a
        /// second entry.
        /// </summary>
        public static void CreateFolder(string FolderName, string Path)
        {
            System.IO.Directory.CreateDirectory(Path);
            ModelViewModel.PersonalFolders.Add(new Folder { folder = FolderName, Path = Path, Personal = true });
            SaveMyFolders();

        }
        

        /// <summary>
        /// Reads Dir\Alerts as JSON into MyAlerts and returns true; when the file is missing it
        /// installs an empty Alerts and returns false, and malformed JSON throws out of this
        /// method.
        /// </summary>
        public static bool LoadALerts()
        {
            string AlertsFile = System.IO.Path.Combine(Dir, "Alerts");
            if (File.Exists(AlertsFile))
            {
                string x = File.ReadAllText(AlertsFile);
                Main.MyAlerts = JsonConvert.DeserializeObject<Alerts>(x);
                return true;
            }
            else
            {
                Main.MyAlerts = new Alerts();
                return false;
            }
        }

        /// <summary>
        /// Rebuilds Sounds on every call from each .wav file under RootDir\Sounds and its
        /// subfolders; the EndsWith check is case-sensitive, so a file ending in .WAV is left out,
        /// and without that folder Sounds stays empty.
        /// </summary>
        public static void LoadSounds()
        {
            Sounds = new System.Collections.ObjectModel.ObservableCollection<Icon>();


            string rootdir = System.IO.Path.Combine(Main.RootDir, "Sounds");

            if (Directory.Exists(rootdir))
            {
                var sounds = Directory.EnumerateFiles(rootdir, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".wav"));
                foreach (var sound in sounds)
                {
                    // C:\App\Sounds\Alarms\bell.wav gives Name bell.wav, ShortName bell and Folder
                    // Alarms, the name of the immediate parent directory.
                    string name = sound.Remove(0, sound.LastIndexOf('\\') + 1);
                    string shortname = System.IO.Path.GetFileNameWithoutExtension(sound);
                    Sounds.Add(new Icon { Name = name, ShortName = shortname, FolderPath = Directory.GetParent(sound).FullName, Folder = Directory.GetParent(sound).Name });
                }
            }
        }



        /// <summary>
        /// Overwrites Dir\Alerts with MyAlerts as JSON; any failure, such as a missing Icons folder
        /// or a locked file, makes it return false instead of throwing.
        /// </summary>
        public static bool SaveAlerts()
        {

            try
            {
                JsonSerializer serializer = new JsonSerializer();
                using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(Dir, "Alerts")))
                {
                    serializer.Serialize(sw, MyAlerts);
                }
            }
            catch { return false; }
            return true;
        }

        public static void ShowNotification(string title, string message, int timeout)
        {
            try
            {
                // An empty title or message shows nothing and returns quietly.
                if (String.IsNullOrEmpty(title))
                {
                    return;
                }
                if (String.IsNullOrEmpty(message))
                {
                    return;
                }
                // Zero means the default of 30000 ms; any other value goes to ShowBalloonTip
                // unchanged.
                if (timeout == 0) timeout = 30000;
                // Create a new NotifyIcon instance, specify icon file and tooltip.
                System.Windows.Forms.NotifyIcon notification = new System.Windows.Forms.NotifyIcon
                {
                    Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location),
                    BalloonTipTitle = title,
                    BalloonTipText = message,
                    BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info,
                    Visible = true,
                };


                // The tray icon is removed once the balloon is clicked or closed.
                notification.BalloonTipClicked += (s, e) => notification.Dispose();
                notification.BalloonTipClosed += (s, e) => notification.Dispose();
                // Display the notification to the user.
                notification.ShowBalloonTip(timeout);
            }
            catch (Exception exception)
            {
                // Failures while creating or showing the tray icon are reported in a message box
                // instead of being thrown.
                System.Windows.MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Restores RecenteColors from RootDir\recentcolors.xml in saved order, so the first list
        /// item becomes the head of the queue; with no file RecenteColors keeps its current value.
        /// </summary>
        public static void LoadRecentColors()
        {

            if (File.Exists(System.IO.Path.Combine(RootDir, "recentcolors.xml")))
            {
                List<string> ff;
                XmlSerializer x = new XmlSerializer(typeof(List<string>));
                using (StreamReader xf = new StreamReader(System.IO.Path.Combine(RootDir, "recentcolors.xml")))
                {
                    ff = (x.Deserialize(xf)) as List<string>;
                }

                RecenteColors = new Queue<string>(ff);
            }
        }

        /// <summary>
        /// Writes the queue head first, the order LoadRecentColors reads back; RecenteColors must
        /// be set before this is called or ToList throws.
        /// </summary>
        public static void SaveRecentColors()
        {
            List<string> ff = RecenteColors.ToList();
            XmlSerializer x = new XmlSerializer(typeof(List<string>));
            using (StreamWriter xf = new StreamWriter(System.IO.Path.Combine(RootDir, "recentcolors.xml")))
            {
                x.Serialize(xf, ff);
            }
        }

        /// <summary>
        /// Renders an SVG to a PNG of ObjectWidth by ObjectHeight pixels, replacing any existing
        /// destination file, and returns false on any failure instead of throwing; the icon scan
        /// calls it with 64 by 64.
        /// </summary>
        public static bool SvgToPng(string SourceFile, string DestinationFile, int ObjectWidth, int ObjectHeight)
        {
            try
            {
                var svgDocument = SvgDocument.Open(SourceFile);
                svgDocument.ShapeRendering = SvgShapeRendering.Auto;
                // The document size is fixed at 500 by 500 whatever the file declares; Draw then
                // rasterizes it into a bitmap of the requested size.
                svgDocument.Width = 500;
                svgDocument.Height = 500;
                System.Drawing.Image image = svgDocument.Draw(ObjectWidth, ObjectHeight);
                // File.Delete does nothing when the destination is absent, so a first-time
                // conversion goes through.
                File.Delete(DestinationFile);
                image.Save(DestinationFile, System.Drawing.Imaging.ImageFormat.Png);
                image.Dispose();
            }
            catch { return false; }
            finally { };
            return true;
            
        }

        public static int GetIConColorsCount(string file)
        {
            int val = 0;
            return val;
        }

        /// <summary>
        /// Returns a fill colour of an SVG file, read from a fill: entry in a style attribute or
        /// from a fill attribute that is not none. Every element is visited and a later match
        /// overwrites an earlier one, so the last coloured element in document order decides the
        /// result, while an element with no fill reuses the previous string. If nothing sets it,
        /// the result stays transparent black.
        /// </summary>
        public static System.Windows.Media.Color getSVGColor(string File)
        {
            System.Windows.Media.Color mycolor = new System.Windows.Media.Color();
            XDocument xdoc = XDocument.Load(File);
            XElement svg = xdoc.Root;
            // Descendants yields every element, not only path elements, so groups and other shapes
            // are checked too.
            List<XElement> all_svg_paths = svg.Descendants().Select(svg_path => svg_path).ToList();
            string mycolorstring = "";

            // The DoWork lambda captures mycolor and mycolorstring, so the values it writes are
            // the ones returned below; the calling thread blocks until the worker finishes.
            System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            bgw.DoWork += (k, d) =>
            {
                foreach (XElement p in all_svg_paths)
                {
                    if (p.Attributes().Where(a => a.Name == "style" && a.Value.Contains("fill:")).Count() > 0)
                    {
                        // style="stroke:#000;fill:#f00" splits on ; into the part fill:#f00, which
                        // leaves #f00 once fill: is removed.
                        mycolorstring = p.Attributes().Where(a => a.Name == "style").ToList().Where(c => c.Value.Contains("fill:")).FirstOrDefault().Value.Split(';').First(part => part.Contains("fill:"));
                        mycolorstring = mycolorstring.Replace("fill:", "").Replace(";", "");
                    }
                    else if (p.Attributes().Where(a => a.Name == "fill" && a.Value != "none").Count() > 0)
                    {
                        XAttribute aa = p.Attributes().Where(a => a.Name == "fill" && a.Value != "none").FirstOrDefault();
                        mycolorstring = aa.Value.ToString();
                    }

                    // rgb(255, 0, 0) becomes 255, 0, 0 and splits into three parts; Byte.TryParse
                    // accepts the leading spaces, giving red with alpha 255, and a part that fails
                    // to parse becomes 0.
                    if (mycolorstring.Contains("rgb"))
                    {
                        mycolorstring = mycolorstring.Replace("rgb(", "").Replace(")", "");
                        mycolor.A = Convert.ToByte(255);
                        string[] dd = Regex.Split(mycolorstring, ",");

                        if (dd.Count() == 3)
                        {
                            Byte.TryParse(dd[0], out byte r1);
                            Byte.TryParse(dd[1], out byte r2);
                            Byte.TryParse(dd[2], out byte r3);
                            mycolor.R = r1;
                            mycolor.G = r2;
                            mycolor.B = r3;
                        }
                    }
                    else
                    {
                        // A bare three-part list sets R, G and B but leaves alpha as it was;
                        // anything else, such as #f00 or red, goes through
                        // ColorTranslator.FromHtml, which sets all four channels.
                        string[] dd = Regex.Split(mycolorstring, ",");

                        if (dd.Count() == 3)
                        {
                            Byte.TryParse(dd[0], out byte r1);
                            Byte.TryParse(dd[1], out byte r2);
                            Byte.TryParse(dd[2], out byte r3);

                            mycolor.R = r1;
                            mycolor.G = r2;
                            mycolor.B = r3;
                            continue;
                        }
                        else
                        {
                            // A value FromHtml cannot read throws inside DoWork; BackgroundWorker
                            // catches it, the scan stops, and the colour found so far is returned.
                            System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(mycolorstring);
                            mycolor.A = col.A; mycolor.R = col.R; mycolor.G = col.G; mycolor.B = col.B;
                        }
                    }
                }
            };
            // Started from a pool thread, so its completion is not queued behind this thread's
            // dispatcher; the colour is read once the worker is done.
            System.Threading.Tasks.Task.Run(() => bgw.RunWorkerAsync()).Wait();
            while (bgw.IsBusy) System.Threading.Thread.Sleep(1);
            return mycolor;
        }

        /// <summary>
        /// Returns the ShortName of the first icon with that file name in any folder, or null when
        /// none matches.
        /// </summary>
        public static string GetIconShortname(string name)
        {
            return ModelViewModel.Icons.Where(a => a.Name == name).FirstOrDefault()?.ShortName;
        }

        public static void SaveImage(System.Windows.Controls.Image icon)
        {
            System.Drawing.Bitmap bmp = BitmapFromSource((BitmapImage)icon.Source);
        }
        /// <summary>
        /// Encodes the source as BMP into memory and builds a GDI+ bitmap from those bytes.
        /// </summary>
        private static System.Drawing.Bitmap BitmapFromSource(BitmapSource bitmapsource)
        {
            System.Drawing.Bitmap bitmap;
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                bitmap = new System.Drawing.Bitmap(outStream);
            }
            return bitmap;
        }

        /// <summary>
        /// Merges the files of every built-in and personal folder into ModelViewModel.Icons. The
        /// work is queued on the current thread's dispatcher at background priority, so callers
        /// return before it runs. Built-in folders are read from Dir\name for files matching
        /// *.svg*, and personal folders from their own Path for .png, .bmp and .jpg files, matched
        /// case-sensitively.
        /// </summary>
        public static async void Create_icons_list(bool forceupdate = false)
        {

            await Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    string SourceDir = "";
                    if (ModelViewModel.Icons == null) ModelViewModel.Icons = new ObservableCollection<Icon>();
        //Load all Folders;
        ObservableCollection<Folder> AllFolders = new ObservableCollection<Folder>(ModelViewModel.Folders);
        IEnumerable<Folder> Test = AllFolders.Union(ModelViewModel.PersonalFolders);

        // A folder whose directory is missing is flagged to_delete and skipped; only flagged
        // personal folders are dropped after the loop.
        foreach (Folder x in Test)
                {
                    string[] icons;
                    //if it is a personal folder it lies on a different path
                    if (x.Personal)
                    {
                        if (!System.IO.Directory.Exists(x.Path))
                        {
                            x.to_delete = true;
                            continue;
                        }
                        icons = Directory.EnumerateFiles(x.Path, "*.*", SearchOption.AllDirectories).Where(s => s.EndsWith(".png") || s.EndsWith(".bmp") || s.EndsWith(".jpg")).ToArray();
                    }
                    else
                    {
                        SourceDir = System.IO.Path.Combine(Dir, x.folder);
                        if (!Directory.Exists(SourceDir))
                        {
                            x.to_delete = true;
                            continue;
                        }
                        icons = Directory.GetFiles(SourceDir, "*.svg*", SearchOption.AllDirectories);
                    }
                    foreach (var icon in icons)
                    {
                        Main.AddIcon(icon);
                        // Dir\Arrows\left.svg is rendered to left.png beside it only when that PNG
                        // does not exist yet; for personal PNG, BMP or JPG files the Replace
                        // leaves the path unchanged, File.Exists is true and nothing is rendered.
                        if (!File.Exists(icon.Replace(".svg", ".png")))
                            Main.SvgToPng(icon, icon.Replace(".svg", ".png"),64,64);

                    }
                    // Count is the number of matching files found, including any that AddIcon did
                    // not add because they were duplicates.
                    x.Count = icons.Count();
                }
                foreach (Folder gone in ModelViewModel.PersonalFolders.Where(a => a.to_delete).ToList()) ModelViewModel.PersonalFolders.Remove(gone);
        SaveFile();
        // The views bound to the icon lists read them before the scan filled Icons.
        ModelViewModel.NotifyPropertyChanged(nameof(ModelViewModel.IconsForSelectedFolder));
        ModelViewModel.NotifyPropertyChanged(nameof(ModelViewModel.IconsForSelectedPersonalFolder));
        ModelViewModel.NotifyPropertyChanged(nameof(ModelViewModel.IconsCountForSelectedFolder));
    }), DispatcherPriority.Background ); 
        }

        /// <summary>
        /// Builds an Icon for a file path and adds it unless an icon with the same Name and Folder
        /// is already listed; the new object is returned either way, and its ID is the current
        /// count, which matches its index only when it was added. C:\App\Icons\Arrows\left.svg
        /// gives Name left.svg, ShortName left and Folder Arrows.
        /// </summary>
        public static Icon AddIcon(string file)
        {
            string tags = "";

            string name = file.Remove(0, file.LastIndexOf('\\') + 1);
            string shortname = System.IO.Path.GetFileNameWithoutExtension(file);
            // Synonyms come from a JSON file in Dir named after the short name with no extension,
            // such as Dir\left; without one the icon gets a single synonym equal to its short name
            // with score 1.
            List<words> syns;

            //Is there a syn file?!
            if (File.Exists(Path.Combine(Dir, shortname)))
            {
                //Please note that changing directly the file will not be reflected in the icon Object
                string jsonContent = File.ReadAllText(Path.Combine(Dir, shortname));
                syns = JsonConvert.DeserializeObject<List<words>>(jsonContent);
            }
            else
                syns = new List<words> { new words() { word = shortname, score = "1", tags = new List<string>() } };


    Icon NewIcon = new Icon { ID = ModelViewModel.Icons.Count, Name = name, ShortName = shortname, 
        FolderPath = Directory.GetParent(file).FullName, Folder = Directory.GetParent(file).Name, Tags = tags, Overlay = null, Synonyms = syns };

            if (ModelViewModel.Icons.Where(a => a.Name == NewIcon.Name && a.Folder==NewIcon.Folder).Any()) ;
            else
            ModelViewModel.Icons.Add(NewIcon);
            return NewIcon;
        }

        /// <summary>
        /// Writes PersonalFolders to Dir\MyFolders.xml; an empty list is not written, so the
        /// previous file stays as it was. Windows treats the doubled separators after Dir as one.
        /// </summary>
        public static void SaveMyFolders()
        {
            if (ModelViewModel.PersonalFolders.Count == 0) return;
            XmlSerializer x = new XmlSerializer(typeof(ObservableCollection<Folder>));
            using (StreamWriter xf = new StreamWriter(Dir + @"//MyFolders.xml"))
            {
                x.Serialize(xf, ModelViewModel.PersonalFolders);
            }

        }

        /// <summary>
        /// Replaces PersonalFolders with the saved list; without the file the current list is kept.
        /// </summary>
        public static void LoadMyFolders()
        {
            if (File.Exists(Dir + @"//MyFolders.xml"))
            {
                XmlSerializer x = new XmlSerializer(typeof(ObservableCollection<Folder>));
                using (StreamReader xf = new StreamReader(Dir + @"//MyFolders.xml"))
                {
                    ModelViewModel.PersonalFolders = (x.Deserialize(xf)) as ObservableCollection<Folder>;
                }
            }
        }

        /// <summary>
        /// Nothing is written when Icons is empty, so an existing Icon.xml is left as it is.
        /// </summary>
        public static void SaveFile()
        {
            if (ModelViewModel.Icons.Count == 0) return;
            XmlSerializer x = new XmlSerializer(typeof(ObservableCollection<Icon>));
            using (StreamWriter xf = new StreamWriter(Dir + @"//Icon.xml"))
            {
                x.Serialize(xf, ModelViewModel.Icons);
            }

        }

        /// <summary>
        /// Replaces the Icons collection instance with the one read from Icon.xml; anything that
        /// holds the old instance still sees the old one.
        /// </summary>
        public static void LoadFile()
        {
            if (File.Exists(Dir + @"//Icon.xml"))
            {
                XmlSerializer x = new XmlSerializer(typeof(ObservableCollection<Icon>));
                using (StreamReader xf = new StreamReader(Dir + @"//Icon.xml"))
                {
                    ModelViewModel.Icons = (x.Deserialize(xf)) as ObservableCollection<Icon>;
                }
            }
        }

        /// <summary>
        /// Copies the selected built-in icon Dir\SelectedIconFolder\SelectedIcon into
        /// Dir\Personal\DestinationFolder unless a file of that name is already there. If
        /// DestinationFolder is an absolute path, Path.Combine returns it as is and the copy goes
        /// there, and the destination directory must already exist.
        /// </summary>
        public static void CopyFile(string DestinationFolder)
        {
            string SourceFile = System.IO.Path.Combine(Dir, System.IO.Path.Combine(SelectedIconFolder, SelectedIcon));
            string Path = System.IO.Path.Combine(Dir, System.IO.Path.Combine("Personal", DestinationFolder));
            string fullDestinationFile = System.IO.Path.Combine(Path, SelectedIcon);
            if (!File.Exists(fullDestinationFile)) File.Copy(SourceFile, fullDestinationFile);
        }

        /// <summary>
        /// Shows NewFolderWindow modally and returns true only when it closed with DialogResult
        /// true, which its Save button sets after creating the folder.
        /// </summary>
        public static bool AddPersonalFolder()
        {
            var x = new NewFolderWindow();

            if (x.ShowDialog() == true)
            {
                if ((bool)x.DialogResult)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds both folder lists: personal folders from MyFolders.xml and built-in folders
        /// from the immediate subdirectories of Dir, so a Personal subdirectory of Dir is also
        /// listed as built-in. Without Dir the built-in list stays empty.
        /// </summary>
        public static void LoadFolders()
        {
            ModelViewModel.PersonalFolders = new ObservableCollection<Folder>();
            LoadMyFolders();

            ModelViewModel.Folders = new ObservableCollection<Folder>();
            if (!Directory.Exists(Dir)) return;
            string[] folders = Directory.GetDirectories(Dir);
            foreach (string folderpath in folders)
            {
                // C:\App\Icons\Arrows gives the folder name Arrows.
                string name = folderpath.Remove(0, folderpath.LastIndexOf('\\') + 1);
                Folder x = new Folder { folder = name, Personal = false };
                if (!ModelViewModel.Folders.Contains(x)) ModelViewModel.Folders.Add(x);
            }
        }

        public static void LoadIcons()
        {
            LoadIcons(false);
        }

        /// <summary>
        /// Passing true deletes Icon.xml to force a full scan; the in-memory Icons are not cleared,
        /// so that scan only adds files not yet listed.
        /// </summary>
        public static void LoadIcons(bool forceupdate)
        {


            if (forceupdate) System.IO.File.Delete(Main.Dir + @"//Icon.xml");

            if (!System.IO.File.Exists(Main.Dir + @"//Icon.xml"))
            {
                // Create_icons_list only queues the scan, so this SaveFile runs first and writes
                // nothing while Icons is empty; the scan saves the catalog itself when it
                // finishes.
                Main.Create_icons_list(forceupdate);
                Main.SaveFile();
            }
            else
            {
                // With a saved catalog, the icons are restored first and the scan then adds only
                // files whose name and folder are not yet present.
                Main.LoadFile();


                Main.Create_icons_list(false);
                if (Main.ModelViewModel.Icons.Count > 0)
                {
                    Main.SaveFile();
                }
            }
        }
    }
}
