/*
 * Holds the icon and folder collections, the current selections and search text, and the
 * properties of the main icon, overlay icon and text layers being designed. Most setters raise
 * PropertyChanged for their own property and for dependent computed ones, so changing SearchText
 * or a selected folder refreshes the filtered icon lists and counts. Create starts a design by
 * copying a source file to a temp file, and Save packs that file and the JSON-serialized
 * properties into an archive in the selected personal folder, then calls Main.LoadIcons. Several
 * members reach state through Main.ModelViewModel instead of this.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Beldevex.Designer.MediaExplorer.model
{
    public partial class ModelViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Filtered view of Icons for the selected personal folder, rebuilt at the end of Save.
        /// </summary>
        private ICollectionView iCVPersonalIcons;
        /// <summary>
        /// Each command is created on the first read of its property and reused afterwards.
        /// </summary>
        private ICommand _setMainIconShapeType;
        private ICommand _callPicker;
        private ICommand _callDropper;
        private ICommand _callEditor;

        /// <summary>
        /// Properties of the three design layers, set up in the constructor and replaced by Create.
        /// </summary>
        private IconProperties myMainIconProperties;
        private IconProperties myOverlayIconProperties;
        private TextProperties myTextProperties;

        private Icon selectedOverlay;
        private Icon selectedIcon;
        private ObservableCollection<Icon> icons;
        private ObservableCollection<Folder> folders;
        private ObservableCollection<Folder> personalFolders;
        private Folder selectedPersonalFolder;
        private Folder selectedFolder;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling member's name when none is given. Any exception
        /// thrown by a PropertyChanged handler is caught and discarded, so the setter that raised
        /// the event carries on.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clamped only from above: a value over 500 is stored as 500, so 800 becomes 500, while
        /// smaller or negative values are kept. Starts at 96.
        /// </summary>
        public double ExportSize
        {
            get { return exportSize; }
            set {
                if(value > 500) value = 500;
                exportSize = value;
                NotifyPropertyChanged(nameof(ExportSize));
            }
        }
        private double exportSize = 96;
        private bool waintingInfoOn = false;
        private int iconSize = 120;
        private string searchText = "";

    /// <summary>
    /// Default layers: text off, bold and centred, "Hello World!" at size 24 in black; overlay off;
    /// main icon on at 0,0. Then empty collections are created and their change events subscribed.
    /// </summary>
    public ModelViewModel()
        {
            MyTextProperties = new TextProperties()
            {
                IsActive = false,
                IsBold = true,
                IsItalic = false,
                IsStrickThru = false,
                IsAlightRight = false,
                IsAlightLeft = false,
                IsAlignCenter = true,
                IsUnderlined = false,
                Size = 24,
                Left = 0,
                Top = 0,
                Text = "Hello World!",
                IsFlipedHorizontal = false,
                IsFlipedVertical = false,
                Color = Brushes.Black,
            };
            myOverlayIconProperties = new IconProperties()
            {
                IsActive = false
            };
            myMainIconProperties = new IconProperties()
            {
                Left = 0,
                Top = 0,
                IsActive = true
            };
            Folders = new ObservableCollection<Folder>();
            PersonalFolders = new ObservableCollection<Folder>();
            Icons = new ObservableCollection<Icon>();
            Folders.CollectionChanged += Folders_CollectionChanged;
            PersonalFolders.CollectionChanged += PersonalFolders_CollectionChanged;
        }

        private void PersonalFolders_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }
        public ICollectionView ICVPersonalIcons { get => iCVPersonalIcons; 
            set => iCVPersonalIcons = value;
        }
        private void Folders_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

        }

        public ICommand Command_SetMainIconShapeType
        {
            get
            {
                if (_setMainIconShapeType == null)
                {
                    _setMainIconShapeType = new RelayCommand(
                            p => true,
                            p => SetMainIconShapeType(p));
                }

                return _setMainIconShapeType;
            }
        }
        /// <summary>
        /// Only a ShapeType parameter changes the main icon's shape; any other parameter is
        /// ignored.
        /// </summary>
        private void SetMainIconShapeType(object parameter)
        {
            if (parameter is ShapeType)
            {
                var param = (ShapeType)parameter;
                MyMainIconProperties.ShapeType = param;
            }
        }

        /// <summary>
        /// Enabled only while CanDoSomething is true, which only this class can set.
        /// </summary>
        public ICommand Command_CallPicker
        {
            get
            {
                if (_callPicker == null)
                {
                    _callPicker = new RelayCommand(
                            p => CanDoSomething,
                            p => CallPicker());
                }

                return _callPicker;
            }
        }

        public ICommand Command_CallDropper
        {
            get
            {
                if (_callDropper == null)
                {
                    _callDropper = new RelayCommand(
                            p => CanDoSomething,
                            p => CallDropper());
                }

                return _callDropper;
            }
        }
        private void CallDropper()
        {
        }
        private void CallPicker()
        {
        }


        public ICommand Command_CallEditor
        {
            get
            {
                if (_callEditor == null)
                {
                    _callEditor = new RelayCommand(
                            p => true,
                            p => CallEditor());
                }

                return _callEditor;
            }
        }
        /// <summary>
        /// Looks for a saved design named after the icon's ShortName plus ".kme" in the selected
        /// personal folder. If it exists, the editor opens on it with true; otherwise an SVG icon
        /// opens in the editor from its own path with false, and any other file goes to
        /// Process.Start for the system to open. SelectedPersonalFolder must be set, since its
        /// folder is read before any check.
        /// </summary>
        private void CallEditor()
        {
            if (SelectedIcon != null)
            {
                string folderpath = System.IO.Path.Combine(Main.ModelViewModel.SelectedPersonalFolder.folder, SelectedIcon.ShortName + ".kme");
                bool issvg = System.IO.Path.GetExtension(SelectedIcon.Path).ToLower() == ".svg";
                // The non-short-circuit | evaluates both tests; either a saved .kme file or an SVG
                // icon leads to the editor.
                if (File.Exists(folderpath) | issvg)
                {
                    // The window is topmost, centred and not resizable; SizeToContent then fits it
                    // to the editor, and ShowDialog blocks until it closes.
                    Window A = new Window() { Width = 954, Height = double.NaN,Topmost = true, WindowStartupLocation = WindowStartupLocation.CenterScreen, ResizeMode = ResizeMode.NoResize };

                    UC_Editor A_Editor;
                    if (File.Exists(folderpath)) A_Editor = new UC_Editor(A, folderpath, true);
                    else A_Editor = new UC_Editor(A, Main.ModelViewModel.SelectedIcon.Path, false);

                    A.SizeToContent = SizeToContent.WidthAndHeight;
                    A.Content = A_Editor;
                    A.ShowDialog();
                }
                else
                {
                    System.Diagnostics.Process.Start(Main.ModelViewModel.SelectedIcon.Path);
                }
            }
        }

        /// <summary>
        /// SelectedIcon raises PropertyChanged on every set, even with the same value, while
        /// SelectedOverlay raises it only on a change.
        /// </summary>
        public Icon SelectedIcon { get => selectedIcon; set { selectedIcon = value; NotifyPropertyChanged(nameof(SelectedIcon)); } }
        public Icon SelectedOverlay { 
            get => selectedOverlay; 
            set { 
                if(selectedOverlay != value)
                {
                    selectedOverlay = value;
                    NotifyPropertyChanged(nameof(SelectedOverlay));
                }
            } 
        }

        public bool WaintingInfoOn { get => waintingInfoOn;
            set
            {
                waintingInfoOn = value;
                NotifyPropertyChanged(nameof(WaintingInfoOn));
            }
        }
        /// <summary>
        /// Replacing Icons also raises PropertyChanged for Folders and PersonalFolders; setting the
        /// same instance raises nothing.
        /// </summary>
        public ObservableCollection<Icon> Icons
        {
            get { return icons; }
            set
            {
                if (icons != value)
                {
                    icons = value;
                    NotifyPropertyChanged(nameof(Icons));
                    NotifyPropertyChanged(nameof(Folders));
                    NotifyPropertyChanged(nameof(PersonalFolders));
                    
                }
            }
        }
        public ObservableCollection<Folder> Folders
        {
            get => folders;
            set
            {
                if (folders != value)
                {
                    folders = value;
                    NotifyPropertyChanged(nameof(Folders));
                    NotifyPropertyChanged(nameof(PersonalFolders));
                }
            }
        }
        public ObservableCollection<Folder> PersonalFolders
        {
            get => personalFolders;
            set
            {
                if (personalFolders != value)
                {
                    personalFolders = value;
                    NotifyPropertyChanged(nameof(PersonalFolders));
                    NotifyPropertyChanged(nameof(IconsForSelectedPersonalFolder));
                }
            }
        }
        /// <summary>
        /// Sets each folder's Count to the icons in that folder having a synonym that contains
        /// SearchText, ignoring case; "ca" counts an icon with synonym "Cat" but not one with only
        /// "dog". With an empty search every icon with at least one synonym counts, since
        /// Contains("") is true.
        /// </summary>
        public void updatefolderscount()
        {
            foreach (var pfolder in PersonalFolders)
            {
                pfolder.Count = Icons.Where(icon => icon.Synonyms.Any(a => a.word.ToLower().Contains(SearchText.ToLower())) && icon.Folder == pfolder.folder).Count();
            }
            foreach (var folder in Folders)
            {
                folder.Count = Icons.Where(icon => icon.Synonyms.Any(a => a.word.ToLower().Contains(SearchText.ToLower())) && icon.Folder == folder.folder).Count();
            }
            foreach (var pfolder in PersonalFolders)
            {
                pfolder.Count = Icons.Where(icon => icon.Synonyms.Any(a => a.word.ToLower().Contains(SearchText.ToLower())) && icon.Folder == pfolder.folder).Count();
            }
            NotifyPropertyChanged(nameof(Folders));
        }
        /// <summary>
        /// Also refreshes IconsForSelectedPersonalFolder, which falls back to the first personal
        /// folder while this is null.
        /// </summary>
        public Folder SelectedPersonalFolder
        {
            get { return selectedPersonalFolder; }
            set
            {
                if (selectedPersonalFolder != value)
                {
                    selectedPersonalFolder = value;
                    NotifyPropertyChanged(nameof(SelectedPersonalFolder));
                    NotifyPropertyChanged(nameof(IconsForSelectedPersonalFolder));
                }
            }
        }
        public Folder SelectedFolder
        {
            get { return selectedFolder; }
            set
            {
                if (selectedFolder != value)
                {
                    selectedFolder = value;
                    NotifyPropertyChanged(nameof(SelectedFolder));
                    NotifyPropertyChanged(nameof(IconsForSelectedFolder));
                    NotifyPropertyChanged(nameof(IconsCountForSelectedFolder));
                }
            }
        }

        public int IconSize
        {
            get { return iconSize; }
            set
            {
                if (iconSize != value)
                {
                    iconSize = value;
                    NotifyPropertyChanged(nameof(IconSize));
                }
            }
        }
        /// <summary>
        /// Every set, even with an unchanged value, recounts all folders through
        /// Main.ModelViewModel and refreshes both filtered lists and the count; WaintingInfoOn is
        /// true before that work and false after it.
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                WaintingInfoOn = true;
                NotifyPropertyChanged(nameof(WaintingInfoOn));
                searchText = value;
                NotifyPropertyChanged(nameof(SearchText));
                Main.ModelViewModel.updatefolderscount();
                NotifyPropertyChanged(nameof(IconsForSelectedFolder));
                NotifyPropertyChanged(nameof(IconsForSelectedPersonalFolder));
                NotifyPropertyChanged(nameof(IconsCountForSelectedFolder));
                WaintingInfoOn = false;
                NotifyPropertyChanged(nameof(WaintingInfoOn));
            }
        }
        /// <summary>
        /// Returns a deferred LINQ query over Icons, evaluated each time it is enumerated: icons
        /// with a synonym containing SearchText, ignoring case, in SelectedFolder, or with no
        /// selection in the first folder not marked Personal. It is null while the folders field is
        /// null; with no non-personal folder the target is null, so only icons whose Folder is null
        /// match.
        /// </summary>
        public IEnumerable<Icon> IconsForSelectedFolder
        {
            get
            {
                WaintingInfoOn = true;
                NotifyPropertyChanged(nameof(WaintingInfoOn));
                IEnumerable<Icon> _ICurrent = folders == null ? null : Icons.Where(icon => icon.Synonyms.Any(a => a.word.ToLower().Contains(SearchText.ToLower())) && icon.Folder == (SelectedFolder == null ? Folders.FirstOrDefault(f => !f.Personal)?.folder : SelectedFolder.folder));
                WaintingInfoOn = false;
                NotifyPropertyChanged(nameof(WaintingInfoOn));
                return _ICurrent;
            }
        }
        /// <summary>
        /// Same filter for the selected personal folder, falling back to the first folder in
        /// Folders, not PersonalFolders, that is marked Personal.
        /// </summary>
        public IEnumerable<Icon> IconsForSelectedPersonalFolder
        {
            get
            {
                return Folders == null ? null : Icons.Where(icon => icon.Synonyms.Any(a => a.word.ToLower().Contains(SearchText.ToLower())) && icon.Folder == (selectedPersonalFolder == null ? Folders.FirstOrDefault(f => f.Personal)?.folder : selectedPersonalFolder?.folder));
            }
        }
        /// <summary>
        /// Counts by enumerating IconsForSelectedFolder, so each read reruns the whole filter.
        /// </summary>
        public int IconsCountForSelectedFolder
        {
            get
            {
                return Folders == null ? 0 : IconsForSelectedFolder.Count();
            }
        }
        public IconProperties MyMainIconProperties
        {
            get { return myMainIconProperties; }
            set
            {
                if (myMainIconProperties != value)
                {
                    myMainIconProperties = value;
                    NotifyPropertyChanged(nameof(MyMainIconProperties));
                }
            }
        }
        public IconProperties MyOverlayIconProperties
        {
            get { return myOverlayIconProperties; }
            set
            {
                if (MyOverlayIconProperties != value)
                {
                    myOverlayIconProperties = value;
                    NotifyPropertyChanged(nameof(MyOverlayIconProperties));
                }
            }
        }
        public TextProperties MyTextProperties
        {
            get { return myTextProperties; }
            set
            {
                if (myTextProperties != value)
                {
                    myTextProperties = value;
                    NotifyPropertyChanged(nameof(MyTextProperties));
                }
            }
        }



        public bool CanDoSomething { get; private set; }
        /// <summary>
        /// Result of Save and Create; HasError false with an empty ErrorDesc means success.
        /// </summary>
        public class Error
        {
            public bool HasError { get; set; }
            public string ErrorDesc { get; set; }

            public Error(bool hasError = false, string errorDesc = "")
            {
                HasError = hasError;
                ErrorDesc = errorDesc;
            }
        }
        /// <summary>
        /// Copies the main icon's temp file into a new temporary directory, writes
        /// icon_properties.json and text_properties.json, and adds the overlay file with
        /// overlay_properties.json only when the overlay has a TempFile. The directory is zipped
        /// into the selected personal folder as Name plus Main.SaveExtension and then deleted. Only
        /// the temp-directory check returns an error result; exceptions from the copy, zip and
        /// delete steps are not caught here.
        /// </summary>
        public Error Save()
        {


            string tempDirectory = Utils.Helpers.GetTemporaryDirectory();
            if (String.IsNullOrEmpty(tempDirectory))
            {
                return new Error(true, "Error creating temporary directory!");
            }
            //Mainicon
            string strFileName = MyMainIconProperties.TempFile.OriginalString;
            string strDestination = System.IO.Path.Combine(tempDirectory, Utils.Helpers.GetFileName(MyMainIconProperties.TempFile.OriginalString));
            File.Copy(strFileName, strDestination);

            Utils.Helpers.JsonSerialize(MyMainIconProperties, Path.Combine(tempDirectory, "icon_properties.json"));

            //TextProperties
            Utils.Helpers.JsonSerialize(MyTextProperties, Path.Combine(tempDirectory, "text_properties.json"));

            //Overlayicon
            if (MyOverlayIconProperties.TempFile != null)
            {
                File.Copy(MyOverlayIconProperties.TempFile.OriginalString, Path.Combine(tempDirectory, Utils.Helpers.GetFileName(MyOverlayIconProperties.TempFile.OriginalString)));
                Utils.Helpers.JsonSerialize(MyOverlayIconProperties, Path.Combine(tempDirectory, "overlay_properties.json"));
            }

            // ZipFile.CreateFromDirectory throws when the archive already exists, so an earlier
            // save under the same name is deleted first; Name "cat.png" targets "cat.png" followed
            // by SaveExtension.
            if (File.Exists(Path.Combine(Main.ModelViewModel.SelectedPersonalFolder.Path, MyMainIconProperties.Name + Main.SaveExtension))) File.Delete(Path.Combine(Main.ModelViewModel.SelectedPersonalFolder.Path, MyMainIconProperties.Name + Main.SaveExtension));

            ZipFile.CreateFromDirectory(tempDirectory, Path.Combine(Main.ModelViewModel.SelectedPersonalFolder.Path, MyMainIconProperties.Name + Main.SaveExtension));
            Directory.Delete(tempDirectory, true);
            // After the reload, the personal-icons view is rebuilt over Icons and filtered to the
            // selected personal folder, and the lists, count and selections are re-announced so
            // bindings read them again.
            Main.LoadIcons(true);
            ICVPersonalIcons = CollectionViewSource.GetDefaultView(Icons);
            ICVPersonalIcons.Filter = item => ((Icon)item).Folder == SelectedPersonalFolder?.folder;

            NotifyPropertyChanged(nameof(IconsForSelectedFolder));
            NotifyPropertyChanged(nameof(IconsForSelectedPersonalFolder));
            NotifyPropertyChanged(nameof(IconsCountForSelectedFolder));
            NotifyPropertyChanged(nameof(SelectedFolder));
            NotifyPropertyChanged(nameof(SelectedPersonalFolder));

            return new Error(false);

        }

        /// <summary>
        /// Resets the three layers on Main.ModelViewModel: text off, overlay off at size 96 placed
        /// at 206,206. Name keeps the file's extension, so "C:\art\cat.png" gives "cat.png", which
        /// Save later uses for the archive name.
        /// </summary>
        public Error Create(string File)
        {
            try
            {
                Main.ModelViewModel.MyMainIconProperties = new IconProperties();
                Main.ModelViewModel.MyTextProperties = new TextProperties { IsActive = false };
                Main.ModelViewModel.MyOverlayIconProperties = new IconProperties
                {
                    Size = 96,
                    Left = 206,
                    Top = 206,
                    IsActive = false
                };

                Main.ModelViewModel.MyMainIconProperties.OriginalFile = File;
                Main.ModelViewModel.MyMainIconProperties.Name = Utils.Helpers.GetFileName(File);
                // GetTempFileName creates an empty file and returns its path, so the copy must
                // overwrite it; the path is kept as a Uri whose OriginalString Save reads back.
                string name = Path.Combine(Path.GetTempFileName());
                System.IO.File.Copy(Main.ModelViewModel.MyMainIconProperties.OriginalFile, name, true);
                Main.ModelViewModel.MyMainIconProperties.TempFile = new Uri(name);
                return new Error(false);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing source file, comes back as an Error carrying the
                // exception message instead of being thrown.
                return new Error(true, ex.Message); ;
            }
        }
    }
}
