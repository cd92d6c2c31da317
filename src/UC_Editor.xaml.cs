/*
 * Edits a layered icon made of a main SVG image, an overlay SVG image and a text block, whose
 * settings live in property objects on the shared Main.ModelViewModel rather than in this control.
 * Brush settings are assigned straight onto those objects, while recolouring and stroke edits load
 * a layer's SVG temp file with XDocument, rewrite fill, stroke or style attributes, save it and
 * point Icon or Icon2 at it again. The window constructor runs Print, which unpacks a saved
 * package or asks the model to create one, then builds colour swatches and the tag list. Saving
 * renders IcoCanvas to a PNG.
 */
using Beldevex.Designer.MediaExplorer.Utils;
using Newtonsoft.Json;
using SharpVectors.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using System.IO.Compression;
using System.Diagnostics;
using Path = System.IO.Path;

namespace Beldevex.Designer.MediaExplorer
{
    public partial class UC_Editor : UserControl
    {
        #region initializer

        private double Ov_Cnv_Left;
        private double Ov_Cnv_Top;
        private double Mn_Cnv_Left;
        private double Mn_Cnv_Top;
        /// <summary>
        /// Canvas position of BorderFontOverlay captured when a text drag begins, rounded to two
        /// places; MyTextOverlayDragObject_DragFinished adds the drag translation to these values
        /// to get the stored text position.
        /// </summary>
        private double Txt_Cnv_Left;
        private double Txt_Cnv_Top;


        /// <summary>
        /// Filled in Print from hex strings; the unselected brush carries an alpha byte below FF,
        /// so it draws as translucent white.
        /// </summary>
        public SolidColorBrush BrushSelected { get; set; }
        public SolidColorBrush BrushUnselected { get; set; }


        public System.Drawing.Bitmap Newbmp { get; private set; }


        private System.Drawing.Color WpfBrushToDrawingColor(System.Windows.Media.SolidColorBrush br)
        {
            // Copies alpha, red, green and blue one to one, so a WPF colour of #80FF0000 becomes a
            // System.Drawing colour with A 128, R 255, G 0 and B 0.
            return System.Drawing.Color.FromArgb(br.Color.A, br.Color.R, br.Color.G, br.Color.B);
        }

        /// <summary>
        /// The element type is the nested Colors class at the end of this control, which hides
        /// System.Windows.Media.Colors inside it; that is why Print spells out
        /// System.Windows.Media.Colors.Black in full.
        /// </summary>
        public List<Colors> ObsColorses { get; set; }

        public SolidColorBrush ColorToReplace { get; private set; }


        /// <summary>
        /// Tells SetChanges where a picked colour goes; SetChanges compares by member, so a handler
        /// must set ClickedButton before it calls SetChanges.
        /// </summary>
        public enum ButtonTypes { Border = 1, Background = 2, Stroke = 3, Ico2Border = 5, Ico2Background = 4, IconSetColor = 6, MainIconColor = 7 }

        public string MyNewFile { get; set; }

        /// <summary>
        /// This overload only stores the file name and hooks Loaded; it neither runs Print nor sets
        /// DataContext, so the model and the swatches are left as they were and MyParentWindow
        /// keeps its placeholder Window.
        /// </summary>
        public UC_Editor(string newfile)
        {
            InitializeComponent();
            MyNewFile = newfile;
            Loaded += IconEditor_Loaded;
        }

        /// <summary>
        /// Persists between clicks: whichever handler set it last decides what a later SetChanges
        /// call edits.
        /// </summary>
        public ButtonTypes ClickedButton { get; set; }
        /// <summary>
        /// Path.GetTempFileName creates an empty, uniquely named file and returns its path; this
        /// editor instance reuses that one file as the working copy of whichever overlay is picked,
        /// because SelectedIconOverlay copies over it with overwrite on.
        /// </summary>
        private Uri Temporay_OverlayFile = new Uri(Path.Combine(Path.GetTempFileName()));

        /// <summary>
        /// Replaced by the host window in the window constructor; Escape, Cancel, both save paths
        /// and Grid_PreviewMouseDown close or drag whatever window is held here.
        /// </summary>
        private Window MyParentWindow = new Window();
        private ScaleTransform myScaleTransform = new ScaleTransform();
        /// <summary>
        /// Set by the window constructor before Print, which reads it to choose between LoadFile
        /// and ModelViewModel.Create.
        /// </summary>
        private bool istoopenfile = false;

        /// <summary>
        /// InitializeComponent must come first because Print touches named controls, and
        /// istoopenfile must be stored before Print reads it. DataContext is assigned after Print,
        /// so bindings first see the property objects that LoadFile or Create left on the model.
        /// </summary>
        public UC_Editor(Window MyWindow, string newfile, bool openfile = false)
        {
            InitializeComponent();
            MyParentWindow = MyWindow;
            MyNewFile = newfile;
            istoopenfile = openfile;
            Print();
            this.DataContext = Main.ModelViewModel;
        }


        private void IconEditor_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Print()
        {
            // Alert flags are loaded before the KeyDown handler and Cancel_Click read or write
            // them.
            Main.LoadALerts();

            // Every key press, not only Escape, sets Alert1 and writes the alerts back; Escape
            // then closes the host window with no save step.
            this.KeyDown += new KeyEventHandler((a, b) =>
            {
                Main.MyAlerts.Alert1 = true;
                Main.SaveAlerts();

                if (b.Key == Key.Escape && MyParentWindow != null) { MyParentWindow.Close(); }
            });

            MyTextOverlayDragObject.Changed += MyTextOverlayDragObject_Changed;

            BrushSelected = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#b4ddef"));
            BrushUnselected = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#5AFFFFFF"));

            // With openfile the package is unpacked into fresh property objects; otherwise the
            // model creates a new icon from MyNewFile. Either way the model has to be ready before
            // SetBackground, which reads MyMainIconProperties.TempFile.
            if (istoopenfile)
            {
                LoadFile();
            }
            else
            {
                Main.ModelViewModel.Create(MyNewFile);
            }

            SaveToCollection.Visibility = System.Windows.Visibility.Hidden;
            // If the model's selected folder is among the combo items, selecting it raises
            // ComboFolders_SelectionChanged, which fills IconsList with that folder's icons.
            ComboFolders.SelectedItem = Main.ModelViewModel.SelectedFolder;

            // Builds the main and overlay colour palettes from the current temp files.
            SetBackground();

            FillFontComboBox();
            // The list holds FontFamily.Source strings, so this only selects something if an
            // installed family has exactly that Source; a match raises
            // ComboBoxFonts_SelectionChanged and sets the text font.
            ComboBoxFonts.SelectedItem = "Segoe UI";

            // Tags live in a file in Main.Dir named after the icon's short name with no extension,
            // the same path SaveTags_Click writes; if it exists, its JSON list of words feeds the
            // tag list.
            string MyTagFile = System.IO.Path.Combine(Main.Dir, Main.ModelViewModel.SelectedIcon.ShortName);
            if (File.Exists(MyTagFile))
            {
                JsonSerializer serializer = new JsonSerializer();
                List<words> taggs = new List<words>();
                string json = File.ReadAllText(MyTagFile);
                taggs = JsonConvert.DeserializeObject<List<words>>(json);
                listViewTags.ItemsSource = taggs;
            }
            else
            {
                // Without a saved file the list starts with one entry: the short name itself,
                // score "1" and no tags.
                List<words> taggs = new List<words>();
                taggs.Add(new words() { word = Main.ModelViewModel.SelectedIcon.ShortName, score = "1", tags = new List<string>() });
                listViewTags.ItemsSource = taggs;
            }

            textBoxTagName.Text = Main.ModelViewModel.SelectedIcon.ShortName;
            // Counts the rows the ListView now shows, for example "Found 1 tags..." for an icon
            // with no saved tags.
            textBlockSearchResults.Text = "Found " + listViewTags.Items.Count.ToString() + " tags...";

            // Starts with no overlay row selected in the icon list.
            IconsList.SelectedIndex = -1;

            // An inactive overlay with no name is switched on; an inactive overlay that already
            // has a name stays off.
            if (Main.ModelViewModel.MyOverlayIconProperties.IsActive == false)
            {

                if (string.IsNullOrEmpty(Main.ModelViewModel.MyOverlayIconProperties.Name))
                {
                    Main.ModelViewModel.MyOverlayIconProperties.IsActive = true;
                }
            }

            // Text with nothing in it is switched on with a black brush; text that already has
            // content keeps its own settings.
            if (string.IsNullOrEmpty(Main.ModelViewModel.MyTextProperties.Text))
            {
                Main.ModelViewModel.MyTextProperties.IsActive = true;
                Main.ModelViewModel.MyTextProperties.Color = new SolidColorBrush(System.Windows.Media.Colors.Black);
            }

        }

        private void MyTextOverlayDragObject_Changed(object sender, EventArgs e)
        {

        }

        private void FillFontComboBox()
        {
            // Items are added as Source strings, which ComboBoxFonts_SelectionChanged turns back
            // into FontFamily objects through ToString.
            foreach (System.Windows.Media.FontFamily font in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                ComboBoxFonts.Items.Add(font.Source);
            }
        }

        #endregion
        private void SetBackground()
        {
            ImageBrush myBrush = new ImageBrush();
            // GetSelectiveMainColors is called for its side effect of refilling Wrap_Selective;
            // whatever count it returns, the single colour bucket ends hidden and the swatch stack
            // shown.
            int CountSelectiveColors = GetSelectiveMainColors();
            if (CountSelectiveColors < 2)
            {
                IconColorBucket.Visibility = Visibility.Hidden;
                SelectiveColorsStack.Visibility = Visibility.Visible;

            }
            else
            {
                IconColorBucket.Visibility = Visibility.Hidden;
                SelectiveColorsStack.Visibility = Visibility.Visible;

            }
            // The overlay palette is rebuilt after the main one and sets its own panel visibility
            // from its swatch count.
            GetSelectiveOverlayColors();

        }





        #region Private Methods

        private void Apply_Effects_MainIcon()
        {
            // Rebuilds borderico1's RenderTransform from the model's flips and rotation. Nothing
            // happens without main icon properties, and an exception before the final assignment
            // leaves the previous transform in place.
            if (Main.ModelViewModel.MyMainIconProperties == null) return;
            try
            {
                TransformGroup FlipedGroup = new TransformGroup();
                ScaleTransform FlipedTransform = new ScaleTransform(Main.ModelViewModel.MyMainIconProperties.IsFlipedHorizontal ? -1 : 1, Main.ModelViewModel.MyMainIconProperties.IsFlipedVertical ? -1 : 1);
                // An origin of 0.5, 0.5 makes the flip and the rotation pivot on the centre of the
                // element instead of its top left corner.
                borderico1.RenderTransformOrigin = new Point(0.5, 0.5);


                // Keeps the rotation slider in step with the model. When the slider already holds
                // this value no ValueChanged is raised, so a re-entry through
                // SliderRotationIco1Changed stops here.
                sliderRotation.Value = Main.ModelViewModel.MyMainIconProperties.RotationDegree;

                // Any angle off the 90 degree grid, such as 45, takes this branch; only when the
                // width equals the size slider's maximum are the flips shrunk to 0.7, so an icon
                // of width W is drawn about 0.7 times W wide before rotating.
                if (Main.ModelViewModel.MyMainIconProperties.RotationDegree % 90 != 0)
                {
                    // Off-axis angles below full width keep the unscaled flip the ScaleTransform
                    // starts with.
                    if (Main.ModelViewModel.MyMainIconProperties.Width == sliderMainIconSize.Maximum)
                    {
                        FlipedTransform.ScaleX = Main.ModelViewModel.MyMainIconProperties.IsFlipedHorizontal ? -0.7 : 0.7;
                        FlipedTransform.ScaleY = Main.ModelViewModel.MyMainIconProperties.IsFlipedVertical ? -0.7 : 0.7;
                    }
                }
                else
                {
                    // At 0, 90, 180 or 270 degrees the flips stay at plus or minus 1 whatever the
                    // width.
                    FlipedTransform.ScaleX = Main.ModelViewModel.MyMainIconProperties.IsFlipedHorizontal ? -1 : 1;
                    FlipedTransform.ScaleY = Main.ModelViewModel.MyMainIconProperties.IsFlipedVertical ? -1 : 1;

                }


                RotateTransform rotation = new RotateTransform() { Angle = Main.ModelViewModel.MyMainIconProperties.RotationDegree };

                // Children apply in order: the flip happens in the unrotated frame and the
                // rotation follows it.
                FlipedGroup.Children.Add(FlipedTransform);
                FlipedGroup.Children.Add(rotation);

                // Replacing RenderTransform discards any translation it held; a scale and a
                // rotation about the element's own origin put no offset in the group's matrix,
                // which the drag handlers rely on so one drag is added to Left and Top once.
                borderico1.RenderTransform = FlipedGroup;




            }
            catch { }

        }

        private void Apply_Effects_Overlay()
        {
            // Builds the same scale-then-rotate group for borderico2 as Apply_Effects_MainIcon
            // does for the main icon, but does not write any slider.
            if (Main.ModelViewModel.MyOverlayIconProperties == null) return;
            try
            {
                TransformGroup FlipedGroup = new TransformGroup();
                ScaleTransform FlipedTransform = new ScaleTransform(Main.ModelViewModel.MyOverlayIconProperties.IsFlipedHorizontal ? -1 : 1, Main.ModelViewModel.MyOverlayIconProperties.IsFlipedVertical ? -1 : 1);
                borderico2.RenderTransformOrigin = new Point(0.5, 0.5);


                if (Main.ModelViewModel.MyOverlayIconProperties.RotationDegree % 90 != 0)
                {
                    if (Main.ModelViewModel.MyOverlayIconProperties.Width == sliderMainIconSize.Maximum)
                    {
                        FlipedTransform.ScaleX = Main.ModelViewModel.MyOverlayIconProperties.IsFlipedHorizontal ? -0.7 : 0.7;
                        FlipedTransform.ScaleY = Main.ModelViewModel.MyOverlayIconProperties.IsFlipedVertical ? -0.7 : 0.7;
                    }
                }
                else
                {
                    // On multiples of 90 the flips are set again at full overlay width; at any
                    // other width the ScaleTransform keeps the same flip it starts with.
                    if (Main.ModelViewModel.MyOverlayIconProperties.Width == sliderOverlaySize.Maximum)
                    {
                        FlipedTransform.ScaleX = Main.ModelViewModel.MyOverlayIconProperties.IsFlipedHorizontal ? -1 : 1;
                        FlipedTransform.ScaleY = Main.ModelViewModel.MyOverlayIconProperties.IsFlipedVertical ? -1 : 1;
                    }
                }


                // Rotation is applied after the flip, about the centre set above, as for the main
                // icon.
                RotateTransform rotation = new RotateTransform() { Angle = Main.ModelViewModel.MyOverlayIconProperties.RotationDegree };



                FlipedGroup.Children.Add(FlipedTransform);
                FlipedGroup.Children.Add(rotation);

                borderico2.RenderTransform = FlipedGroup;


            }
            catch { }

        }


        private void Apply_Effects_Text()
        {
            // Text has no size-dependent scaling: the flips are plus or minus 1 and the rotation
            // follows them.
            if (Main.ModelViewModel.MyTextProperties == null) return;
            try
            {
                TransformGroup FlipedGroup = new TransformGroup();
                ScaleTransform FlippedTransform = new ScaleTransform();
                BorderFontOverlay.RenderTransformOrigin = new Point(0.5, 0.5);


                FlippedTransform.ScaleX = Main.ModelViewModel.MyTextProperties.IsFlipedHorizontal ? -1 : 1;
                FlippedTransform.ScaleY = Main.ModelViewModel.MyTextProperties.IsFlipedVertical ? -1 : 1;

                RotateTransform rotation = new RotateTransform() { Angle = Main.ModelViewModel.MyTextProperties.RotationDegree };

                FlipedGroup.Children.Add(FlippedTransform);
                FlipedGroup.Children.Add(rotation);

                // As with the icons, the new group carries no translation, so
                // MyTextOverlayDragObject_DragFinished counts a drag offset only once.
                BorderFontOverlay.RenderTransform = FlipedGroup;





            }
            catch { }
        }

        private void SetChanges(string MyColorString)
        {
            //Safety Check...
            Debug.Assert((SolidColorBrush)new BrushConverter().ConvertFromString(MyColorString) != null);
            // BrushConverter throws on a string it cannot parse, before any model change is made;
            // callers that wrap SetChanges in try swallow that exception.
            SolidColorBrush bru = (SolidColorBrush)new BrushConverter().ConvertFromString(MyColorString);
            // Only a leading opaque alpha is dropped, since the string holds a single '#':
            // "#FFFF0000" becomes "#FF0000", while "#80FF0000" keeps all eight digits. The
            // shortened text is what gets written into SVG attributes; bru keeps the alpha for the
            // brush targets.
            MyColorString = MyColorString.Replace("#FF", "#");


            // The four brush targets take the parsed brush and return at once, so no SVG file is
            // touched for them.
            if (ClickedButton == ButtonTypes.Border)
            {
                Main.ModelViewModel.MyMainIconProperties.BorderColor = bru;
                return;
            }

            if (ClickedButton == ButtonTypes.Ico2Border)
            {
                Main.ModelViewModel.MyOverlayIconProperties.BorderColor = bru;
                return;
            }

            if (ClickedButton == ButtonTypes.Background)
            {
                Main.ModelViewModel.MyMainIconProperties.BackgroundColor = bru;
                return;
            }
            if (ClickedButton == ButtonTypes.Ico2Background)
            {
                Main.ModelViewModel.MyOverlayIconProperties.BackgroundColor = bru;
                return;
            }

            // Stroke writes the colour into a stroke attribute on every element of the main SVG,
            // adding one where none exists, and shows it in MainImageStrokeColor.
            if (ClickedButton == ButtonTypes.Stroke) //Image Stroke
            {
                if (Main.ModelViewModel.MyMainIconProperties.TempFile == null) return;
                MainImageStrokeColor.Fill = bru;

                // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
                System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

                XElement root = doc.Root;

                // Descendants returns every element under the root, not only path elements, so
                // groups and other containers receive the attribute as well.
                var spaths = root.Descendants()
                    .Select(svg_path => svg_path).ToList();

                foreach (var path in spaths)
                {

                    if (path.Attributes().Where(a => a.Name == "stroke").Count() > 0)
                    {
                        path.Attributes().Where(a => a.Name == "stroke").ToList().ForEach(c => c.Value = MyColorString);
                    }
                    else
                    {
                        path.SetAttributeValue("stroke", MyColorString);
                    }
                }

                // The edited document is saved over the temp file and Icon is pointed at that file
                // again so the viewer shows the new colours.
                doc.Save(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);
                this.Icon.Source = new Uri(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

            }

            // The overlay branch rewrites fills rather than strokes.
            if (ClickedButton == ButtonTypes.IconSetColor) //Overlay
            {
                if (Main.ModelViewModel.MyOverlayIconProperties.TempFile == null) return;

                // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
                System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString);


                XElement root = doc.Root;

                var spaths = root.Descendants()
                    .Select(svg_path => svg_path).ToList();

                foreach (var path in spaths)
                {
                    // A style attribute is replaced as a whole by a single fill declaration, so
                    // any other declarations it held, such as stroke or opacity, are dropped.
                    if (path.Attributes().Where(a => a.Name == "style").Count() > 0)
                    {
                        path.Attributes().Where(a => a.Name == "style").ToList().ForEach(c => c.Value = "fill:" + MyColorString);

                    }
                    else
                    {
                        // Fill attributes holding none stay unfilled; elements with no fill
                        // attribute at all get one.
                        if (path.Attributes().Where(a => a.Name == "fill").Count() > 0)
                        {
                            path.Attributes().Where(a => a.Name == "fill" && a.Value != "none").ToList().ForEach(c => c.Value = MyColorString);

                        }
                        else
                        {


                            path.SetAttributeValue("fill", MyColorString);

                        }

                    }

                }

                doc.Save(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString);
                Icon2.Source = new Uri(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString);


            }

            // Same fill rewrite as the overlay branch, applied to the main temp file and the Icon
            // viewer.
            if (ClickedButton == ButtonTypes.MainIconColor) // Main Icon
            {
                if (Main.ModelViewModel.MyMainIconProperties.TempFile == null) return;
                // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
                System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);


                XElement root = doc.Root;

                var spaths = root.Descendants()
                    .Select(svg_path => svg_path).ToList();

                foreach (var path in spaths)
                {
                    if (path.Attributes().Where(a => a.Name == "style").Count() > 0)
                    {
                        path.Attributes().Where(a => a.Name == "style").ToList().ForEach(c => c.Value = "fill:" + MyColorString);

                    }
                    else
                    {
                        if (path.Attributes().Where(a => a.Name == "fill").Count() > 0)
                        {
                            path.Attributes().Where(a => a.Name == "fill" && a.Value != "none").ToList().ForEach(c => c.Value = MyColorString);

                        }
                        else
                        {


                            path.SetAttributeValue("fill", MyColorString);

                        }

                    }

                }

                doc.Save(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);
                this.Icon.Source = new Uri(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);
                // The swatches are rebuilt because every fill now holds the one new colour.
                SetBackground();
            }




        }


        #endregion

        #region Overlay (Footer) Controls

        private void ClearOverlayShape()
        {
            Main.ModelViewModel.MyOverlayIconProperties.ShapeType = ShapeType.None;
        }



        /// <summary>
        /// Gets the main color selector. This selector can be used o change the icon overal color and region selective colors sak names and references
        /// </summary>
        private int GetSelectiveMainColors()
        {
            // Returns how many swatches were added to Wrap_Selective. Each distinct colour found
            // in style fill declarations, fill attributes and non-none stroke attributes gets one
            // 24 pixel ellipse whose click runs MainIconSelectiveColorSelected. Colours are
            // compared as ARGB strings, so "#000", "black" and "rgb(0,0,0)" all share the swatch
            // "#FF000000".
            int colorcount = 0;
            List<string> SelectiveColors = new List<string>();

            try
            {
                // With no temp file this returns 0, but the finally block still runs and appends
                // the black fallback swatch to Wrap_Selective without clearing it first; the
                // returned 0 is fixed before finally adds to colorcount.
                if (Main.ModelViewModel.MyMainIconProperties.TempFile == null) return 0;

                Wrap_Selective.Children.Clear();

                // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
                System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

                XElement root = doc.Root;
                //Get all paths
                List<XElement> spaths = root.Descendants().Select(svg_path => svg_path).ToList();

                // distinct paths
                spaths = spaths.Distinct().ToList();



                foreach (var path in spaths)
                {

                    //This routine is to get the colors from the style attribute
                    List<XAttribute> styleattributes = path.Attributes().Where(a => a.Name == "style").ToList();
                    styleattributes = styleattributes.Distinct().ToList();

                    foreach (var a in styleattributes)
                    {
                        string fillstring = "fill:";
                        // Only the first ';' separated part containing "fill:" is read; for
                        // "stroke:red;fill:#0f0" that part is "fill:#0f0", which yields the colour
                        // #0f0.
                        if (a.Value.Contains(fillstring))
                        {
                            char splitter = ';';
                            string[] parts = a.Value.Split(splitter);
                            string colorpart = parts.Where(part => part.Contains("fill:")).FirstOrDefault();
                            string myColor = colorpart.Replace("fill:", "");

                            SolidColorBrush MyColor = new SolidColorBrush(ColorConverter(myColor));
                            // SolidColorBrush.ToString gives the "#AARRGGBB" form, which is the
                            // key used to skip duplicates and, with a leading #FF trimmed, the
                            // tooltip text.
                            if (SelectiveColors.Contains(MyColor.ToString()))
                            {
                                continue;
                            }

                            Ellipse colorBall = new Ellipse
                            {
                                Width = 24,
                                Height = 24,
                                Fill = MyColor,
                                Margin = new Thickness(2),
                                Stroke = new SolidColorBrush(ColorConverter("#47453d")),
                                StrokeThickness = 1
                            };
                            colorBall.MouseLeftButtonDown += new MouseButtonEventHandler(MainIconSelectiveColorSelected);
                            SelectiveColors.Add(MyColor.ToString());

                            colorBall.ToolTip = MyColor.ToString().Replace("#FF", "#");
                            Wrap_Selective.Children.Add(colorBall);
                            colorcount += 1;
                            // continue only moves on to the next style attribute, so after a style
                            // fill the element's plain fill and stroke attributes are still
                            // scanned below.
                            continue;
                        }
                    }

                    // this routine is to get the colors from fill and stroke attributes without style
                    styleattributes = path.Attributes().Where(a => a.Name == "fill" || (a.Name == "stroke" && a.Value != "none")).ToList();
                    // Plain fill attributes are read even when they say none, and ColorConverter
                    // maps none to black, so an unfilled element contributes a black swatch;
                    // stroke attributes equal to none are left out.
                    styleattributes = styleattributes.Distinct().ToList();

                    foreach (var a in styleattributes)
                    {
                        SolidColorBrush MyColor = new SolidColorBrush(ColorConverter(a.Value));
                        if (SelectiveColors.Contains(MyColor.ToString()))
                        {
                            continue;
                        }
                        Ellipse colorBall = new Ellipse
                        {
                            Width = 24,
                            Height = 24,
                            Fill = MyColor,
                            Margin = new Thickness(2),
                            Stroke = new SolidColorBrush(ColorConverter("#47453d")),
                            StrokeThickness = 1
                        };
                        colorBall.MouseLeftButtonDown += new MouseButtonEventHandler(MainIconSelectiveColorSelected);
                        SelectiveColors.Add(MyColor.ToString());
                        colorBall.ToolTip = MyColor.ToString().Replace("#FF", "#");
                        Wrap_Selective.Children.Add(colorBall);
                        colorcount += 1;

                    }
                }
            }
            catch
            {

            }
            finally
            {
                // If nothing was collected, including after an exception, one black swatch is
                // added whose click opens the whole-icon picker in buttonMainIconColor_Click
                // rather than the selective handler. A RoutedEventArgs handler fits
                // MouseButtonEventHandler because MouseButtonEventArgs derives from
                // RoutedEventArgs.
                if (SelectiveColors.Count() == 0)
                {
                    SolidColorBrush MyColor = new SolidColorBrush(ColorConverter("#000000"));

                    Ellipse colorBall = new Ellipse
                    {
                        Width = 24,
                        Height = 24,
                        Fill = MyColor,
                        Margin = new Thickness(2),
                        Stroke = new SolidColorBrush(ColorConverter("#47453d")),
                        StrokeThickness = 1
                    };
                    colorBall.MouseLeftButtonDown += new MouseButtonEventHandler(buttonMainIconColor_Click);
                    SelectiveColors.Add(MyColor.ToString());
                    colorBall.ToolTip = MyColor.ToString().Replace("#FF", "#");

                    Wrap_Selective.Children.Add(colorBall);
                    colorcount += 1;

                }

            }

            // Counts swatches added before any exception, plus one for the fallback when the list
            // stayed empty.
            return colorcount;

        }


        /// <summary>
        /// Gets the overlay color selector. This selector can be used o change the overlay overal color and region selective colors
        /// </summary>
        private void GetSelectiveOverlayColors()
        {
            // Safety Check
            if (Main.ModelViewModel.MyOverlayIconProperties.TempFile == null) return;

            //Clear the options representing the original colors
            Wrap_SelectiveOverlay.Children.Clear();

            // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
            System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString);

            // Builds the overlay palette the same way as GetSelectiveMainColors, with clicks going
            // to OverlayIconSelectiveColorSelected, but has no try block, so an unreadable file
            // throws to the caller, and adds no black fallback swatch.
            XElement root = doc.Root;

            // List to prevent color repetition
            List<string> SelectiveColors = new List<string>();

            //Get all paths
            List<XElement> spaths = root.Descendants().Select(svg_path => svg_path).ToList();

            // distinct paths
            spaths = spaths.Distinct().ToList();


            #region down

            foreach (var path in spaths)
            {

                //This routine is to get the colors from the style attribute
                List<XAttribute> styleattributes = path.Attributes().Where(a => a.Name == "style").ToList();
                styleattributes = styleattributes.Distinct().ToList();



                foreach (var a in styleattributes)
                {
                    if (a.Value.Contains("fill:"))
                    {
                        // A part containing "fill:" exists here, since the whole value contains it
                        // and ';' is the only separator used.
                        string colorpart = a.Value.Split(';').Where(part => part.Contains("fill:")).FirstOrDefault().Replace("fill:", "");
                        SolidColorBrush MyColor = new SolidColorBrush(ColorConverter(colorpart));
                        if (SelectiveColors.Contains(MyColor.ToString()))
                        {
                            continue;
                        }

                        Ellipse colorBall = new Ellipse
                        {
                            Width = 24,
                            Height = 24,
                            Fill = MyColor,
                            Margin = new Thickness(2),
                            Stroke = new SolidColorBrush(ColorConverter("#47453d")),
                            StrokeThickness = 1
                        };
                        colorBall.MouseLeftButtonDown += new MouseButtonEventHandler(OverlayIconSelectiveColorSelected);
                        SelectiveColors.Add(MyColor.ToString());

                        colorBall.ToolTip = MyColor.ToString().Replace("#FF", "#");
                        Wrap_SelectiveOverlay.Children.Add(colorBall);

                    }


                }


                // this routine is to get the colors from fill and stroke attributes without style
                styleattributes = path.Attributes().Where(a => a.Name == "fill" || (a.Name == "stroke" && a.Value != "none")).ToList();
                styleattributes = styleattributes.Distinct().ToList();

                foreach (var a in styleattributes)
                {
                    // As in the main palette, a fill of none comes out black through
                    // ColorConverter.
                    SolidColorBrush MyColor = new SolidColorBrush(ColorConverter(a.Value));
                    if (SelectiveColors.Contains(MyColor.ToString()))
                    {
                        continue;
                    }
                    Ellipse colorBall = new Ellipse
                    {
                        Width = 24,
                        Height = 24,
                        Fill = MyColor,
                        Margin = new Thickness(2),
                        Stroke = new SolidColorBrush(ColorConverter("#47453d")),
                        StrokeThickness = 1
                    };
                    colorBall.MouseLeftButtonDown += new MouseButtonEventHandler(OverlayIconSelectiveColorSelected);
                    SelectiveColors.Add(MyColor.ToString());
                    colorBall.ToolTip = MyColor.ToString().Replace("#FF", "#");
                    Wrap_SelectiveOverlay.Children.Add(colorBall);


                }
            }
            #endregion

            // Two or more swatches show the selective stack; zero or one show the single colour
            // control instead, for example for an overlay painted in one colour.
            if (Wrap_SelectiveOverlay.Children.Count > 1)
            {
                OverlaySingleColor.Visibility = Visibility.Hidden;
                OverlaySelectiveColorsStack.Visibility = Visibility.Visible;
            }
            else
            {
                OverlaySingleColor.Visibility = Visibility.Visible;
                OverlaySelectiveColorsStack.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// handles the selective color action for the overlay
        /// </summary>
        private void OverlayIconSelectiveColorSelected(object sender, MouseButtonEventArgs e)
        {
            // Recolours one colour of the overlay: the clicked ellipse's Fill is the colour to
            // replace, and every style fill, fill attribute and stroke attribute converting to the
            // same ARGB value takes the picked colour before the palette is rebuilt. Any
            // exception, including a parse failure, ends the method silently.
            try
            {
                if (Main.ModelViewModel.MyOverlayIconProperties.TempFile == null) return;


                // The sender is one of the swatch ellipses, whose Fill holds the colour that will
                // be replaced.
                Ellipse b = (Ellipse)sender;


                // Add alpha because it always has  a8 + hex value
                string colorString = "#FF" + "000000";

                // The picker opens on opaque black; only a true DialogResult replaces colorString
                // with the picker's hex text, and any other result returns with the file
                // untouched.
                ColorPicker MyColorPicker = new ColorPicker(colorString)
                {
                    Owner = MyParentWindow
                };

                if (MyColorPicker.ShowDialog() != null)
                {
                    if (MyColorPicker.DialogResult == true)
                    {
                        colorString = (string)MyColorPicker.HexColor.Text;
                    }
                    else
                    {
                        return;
                    }
                }

                Color myColor = ColorConverter(colorString);



                // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
                System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString);


                XElement root = doc.Root;

                var spaths = root.Descendants()
                    .Select(svg_path => svg_path).ToList();



                foreach (var path in spaths)
                {
                    List<XAttribute> styleattributes = path.Attributes().Where(a => a.Name == "style").ToList();
                    foreach (var a in styleattributes)
                    {
                        if (a.Value.Contains("fill:"))
                        {
                            char splitter = ';';

                            // The style is split on ';' and rebuilt. Matching fill parts are
                            // rewritten, and each part gets its ';' back. For example,
                            // "fill:#000;stroke:red" clicked on black becomes
                            // "fill:#NEW;stroke:red;".
                            string[] parts = a.Value.Split(splitter);
                            string newname = "";
                            foreach (var p in parts)
                            {
                                if (p.Contains("fill:"))
                                {
                                    SolidColorBrush currentcolor = new SolidColorBrush(ColorConverter(p.Replace("fill:", "")));
                                    // Comparison is on ARGB strings, so a style value of "#000"
                                    // matches a swatch that was built from "black".
                                    if (currentcolor.ToString() == b.Fill.ToString())
                                    {
                                        newname += ("fill:" + colorString + ";");
                                    }
                                    else
                                    {
                                        newname += (p + ";");
                                    }
                                }
                                else
                                {
                                    // Empty parts, such as the one after a trailing ';', are kept
                                    // without adding a separator, so "fill:#000;" rebuilds as
                                    // "fill:#NEW;" rather than ending in ";;".
                                    newname += (p.Length > 0 ? p + ";" : p);
                                }
                            }

                            if (string.IsNullOrEmpty(newname)) newname = a.Value;

                            a.SetValue(newname);

                        }
                    }

                    // Fill attributes equal to none are skipped here, so they keep none even
                    // though the palette showed them as a black swatch.
                    styleattributes = path.Attributes().Where(a => a.Name == "fill" && a.Value != "none").ToList();
                    styleattributes = styleattributes.Distinct().ToList();
                    foreach (var a in styleattributes)
                    {
                        SolidColorBrush currentcolor = new SolidColorBrush(ColorConverter(a.Value));
                        if (currentcolor.ToString() == b.Fill.ToString())
                        {
                            // The picker's text is written unchanged, without the leading #FF
                            // trimming that SetChanges does.
                            a.SetValue(colorString);


                        }
                    }

                    styleattributes = path.Attributes().Where(a => a.Name == "stroke" && a.Value != "none").ToList();
                    styleattributes = styleattributes.Distinct().ToList();
                    foreach (var a in styleattributes)
                    {
                        SolidColorBrush currentcolor = new SolidColorBrush(ColorConverter(a.Value));
                        if (currentcolor.ToString() == b.Fill.ToString())
                        {
                            a.SetValue(colorString);


                        }
                    }
                }

                // The palette is rebuilt from the saved file, so the clicked swatch now shows the
                // new colour or merges into a swatch that already had it.
                doc.Save(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString);

                Icon2.Source = new Uri(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString);
                GetSelectiveOverlayColors();
            }
            catch { }

        }


        /// <summary>
        /// handles the selective color action for the main image
        /// </summary>
        private void MainIconSelectiveColorSelected(object sender, MouseButtonEventArgs e)
        {

            // Safety check
            if (Main.ModelViewModel.MyMainIconProperties.TempFile == null) return;

            // Performs the same replacement as OverlayIconSelectiveColorSelected on the main temp
            // file, but without a try block, so a file or parse error reaches the caller.
            Ellipse b = (Ellipse)sender;


            // Add alpha because it always has  a8 + hex value
            string colorString = "#FF" + "000000";
            ColorPicker MyColorPicker = new ColorPicker(colorString)
            {
                Owner = MyParentWindow
            };


            if (MyColorPicker.ShowDialog() != null)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    colorString = (string)MyColorPicker.HexColor.Text;
                }
                else
                {
                    return;
                }
            }

            Color myColor = ColorConverter(colorString);

            XDocument doc = XDocument.Load(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);
            XElement root = doc.Root;

            // Fills the region by returning any object contains fill or stroke attributes into a list of XML elements.
            var spaths = root.Descendants().Select(svg_path => svg_path).ToList();

            //For all regions found
            foreach (var path in spaths)
            {
                //Clones attributes that have a style attribute
                List<XAttribute> styleattributes = path.Attributes().Where(a => a.Name == "style").ToList();
                foreach (var a in styleattributes)
                {
                    //if the style attribute contains 'fill:' in it's name,...
                    if (a.Value.Contains("fill:"))
                    {
                        //Get the style string
                        char splitter = ';';

                        //split it
                        string[] parts = a.Value.Split(splitter);
                        string newname = "";

                        //From all parts on the element. We only need the fill part. We compare the current color at the clicked place and then we compare instead of replacing.
                        //This technique assures that  name change does not get mixed with other colors
                        foreach (var p in parts)
                        {
                            if (p.Contains("fill:"))
                            {
                                SolidColorBrush currentcolor = new SolidColorBrush(ColorConverter(p.Replace("fill:", "")));
                                if (currentcolor.ToString() == b.Fill.ToString())
                                {
                                    newname += ("fill:" + colorString + ";");
                                }
                                else
                                {
                                    newname += (p + ";");
                                }
                            }
                            else
                            {
                                newname += (p.Length > 0 ? p + ";" : p);
                            }
                        }

                        if (string.IsNullOrEmpty(newname)) newname = a.Value;

                        a.SetValue(newname);

                    }
                }



                // Fill attributes of none are skipped, as in the overlay handler.
                styleattributes = path.Attributes().Where(a => a.Name == "fill" && a.Value != "none").ToList();
                styleattributes = styleattributes.Distinct().ToList();
                foreach (var a in styleattributes)
                {
                    SolidColorBrush currentcolor = new SolidColorBrush(ColorConverter(a.Value));
                    if (currentcolor.ToString() == b.Fill.ToString())
                    {
                        a.SetValue(colorString);


                    }
                }

                styleattributes = path.Attributes().Where(a => a.Name == "stroke" && a.Value != "none").ToList();
                styleattributes = styleattributes.Distinct().ToList();
                foreach (var a in styleattributes)
                {
                    SolidColorBrush currentcolor = new SolidColorBrush(ColorConverter(a.Value));
                    if (currentcolor.ToString() == b.Fill.ToString())
                    {
                        a.SetValue(colorString);


                    }
                }




            }

            // Write the changes to the temporay path.
            doc.Save(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

            // Change the source reference
            this.Icon.Source = new Uri(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

            // Refills Wrap_Selective from the saved file; the returned count is not needed here.
            int SelectiveColorCount = GetSelectiveMainColors();

        }


        #endregion

        #region Main Icon (Body) Controls

        private void ImageStrokeButtonColor_Click(object sender, RoutedEventArgs e)
        {
            // ClickedButton must be set before SetChanges, which routes Stroke to the stroke
            // rewrite of the main SVG.
            ClickedButton = ButtonTypes.Stroke;
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            // Only a true ShowDialog result passes the colour on; a cancelled picker changes
            // nothing.
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    SetChanges(MyColorPicker.HexColor.Text);
                }
            }

        }



        #endregion

        #region Overlay and Search (Right Panel) Controls
        private void SelectedIconOverlay()
        {
            // Needs a non-empty icon list and a selected overlay; otherwise the current overlay
            // stays as it is.
            if (IconsList.Items.Count > 0)
            {
                if (Main.ModelViewModel.SelectedOverlay != null)
                {
                    // The original path and name are recorded first, so they change even when the
                    // copy below fails.
                    Main.ModelViewModel.MyOverlayIconProperties.OriginalFile = Main.ModelViewModel.SelectedOverlay.Path;
                    Main.ModelViewModel.MyOverlayIconProperties.Name = Main.ModelViewModel.SelectedOverlay.Name;

                    try
                    {
                        // Copy the Overlay to the temp file.
                        File.Copy(Main.ModelViewModel.MyOverlayIconProperties.OriginalFile, Temporay_OverlayFile.OriginalString, true);
                        // From here on, overlay colour edits go to this instance's temp copy and
                        // leave the library file unchanged.
                        Main.ModelViewModel.MyOverlayIconProperties.TempFile = Temporay_OverlayFile;


                        Icon2.Source = new Uri(Main.ModelViewModel.MyOverlayIconProperties.TempFile.AbsolutePath);
                        // Places the overlay at 500 minus its size on both axes; with Size 96,
                        // Left and Top both become 404.
                        Main.ModelViewModel.MyOverlayIconProperties.Left = 500 - Main.ModelViewModel.MyOverlayIconProperties.Size;
                        Main.ModelViewModel.MyOverlayIconProperties.Top = 500 - Main.ModelViewModel.MyOverlayIconProperties.Size;
                    }
                    catch
                    {
                        // Any failure in the copy, in storing TempFile or in pointing Icon2 at the
                        // copy ends up here.
                        System.Windows.MessageBox.Show("Could not apply overlay, please check if file still exists!", "Error");
                    }
                    finally
                    {
                        // Runs whether or not the copy worked: the single colour grid is disabled
                        // and hidden and the selective stack shown, after which
                        // GetSelectiveOverlayColors sets both panels again from the real swatch
                        // count. With a null TempFile it returns early and this layout stays.
                        OVerlayColorGrid.IsEnabled = false;
                        OVerlayColorGrid.Opacity = 0.4;
                        OVerlayColorGrid.Visibility = System.Windows.Visibility.Hidden;
                        OverlaySelectiveColorsStack.Visibility = System.Windows.Visibility.Visible;
                        GetSelectiveOverlayColors();
                    }
                }
            }
        }

        private void IconsTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            SelectedIconOverlay();

        }

        private void InputSearch_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Filtered is filled only in the search branch.
            ObservableCollection<Icon> Filtered = new ObservableCollection<Icon>();


            if (String.IsNullOrEmpty(InputSearch.Text))
            {
                // An empty box shows every icon whose Folder equals the overlay's Folder.
                IconsList.ItemsSource = Main.ModelViewModel.Icons.Where((Icon a) => a.Folder == Main.ModelViewModel.MyOverlayIconProperties.Folder);


            }
            else
            {
                // One or two characters leave the current list untouched; filtering starts at
                // three characters.
                if (InputSearch.Text.Length <= 2) return;

                foreach (Icon p in Main.ModelViewModel.Icons.Where((Icon a) => a.Folder == Main.ModelViewModel.MyOverlayIconProperties.Folder))
                {


                    // Matching is case-insensitive and on substrings of any synonym word, so
                    // "ball" finds an icon tagged "football".
                    if (p.Synonyms.Where(a => a.word.ToLower().Contains(InputSearch.Text.ToLower())).Count() > 0)
                    {
                        Filtered.Add(p);
                    }


                }

                IconsList.ItemsSource = Filtered;
                if (IconsList.Items.Count == 0)
                {
                    // Shown only when a search of three or more characters matches no icon in the
                    // overlay's folder.
                    Main.ShowNotification("No results","Try a more genereric work, like building, sports...",30000);
                    
                }
            }
        }
        private void ShapesButtonColor_Click(object sender, RoutedEventArgs e)
        {
            // Background routes the picked colour in SetChanges to the main icon's
            // BackgroundColor.
            ClickedButton = ButtonTypes.Background;

            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    SetChanges(MyColorPicker.HexColor.Text);
                }
            }
        }
        private void ShapesBorderButtonColor_Click(object sender, RoutedEventArgs e)
        {
            // Border routes the picked colour in SetChanges to the main icon's BorderColor.
            ClickedButton = ButtonTypes.Border;

            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    SetChanges(MyColorPicker.HexColor.Text);
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            WndSelectColor colorwindow = new WndSelectColor();
            colorwindow.ShowDialog();

        }


        #endregion

        #region Buttons

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The hint appears once: Alert2 is set and saved the first time, so later cancels
            // close straight away.
            if(Main.MyAlerts.Alert2==false)
            {
                Main.ShowNotification("Hint!", "Next time you can use escape to exit edition without saving!", 2000);
                if (Main.MyAlerts.Alert2 == false)
                {
                    Main.MyAlerts.Alert2 = true;
                    Main.SaveAlerts();
                }
               
            }
                

            // Closes without saving anything.
            if (MyParentWindow != null) { MyParentWindow.Close(); }
        }

        private void SaveCanvas_Click(object sender, RoutedEventArgs e)
        {
            // An empty name falls back to the short name of Main.SelectedIcon, which becomes the
            // suggested file name.
            if (String.IsNullOrEmpty(IconName.Text))
            {
                IconName.Text = Main.GetIconShortname(Main.SelectedIcon);
            }

            // The dialog proposes IconName.Text and adds .png when the user gives no extension.
            Microsoft.Win32.SaveFileDialog savefile = new Microsoft.Win32.SaveFileDialog()
            {
                DefaultExt = ".png",
                FileName = IconName.Text
            };
            if (savefile.ShowDialog() == true)
            {
                if (String.IsNullOrEmpty(savefile.FileName))
                {
                    System.Windows.MessageBox.Show("Operation canceled!");
                    return;
                }

                // Renders IcoCanvas at the chosen export size; ExportSize is set by
                // RadioExportSize_Checked.
                Util.SaveCanvas2(IcoCanvas, savefile.FileName, Convert.ToInt32(Main.ModelViewModel.ExportSize));

                System.Windows.MessageBox.Show("Image saved");

                // The editor closes only after a confirmed save dialog; cancelling leaves it open.
                if (MyParentWindow != null) { MyParentWindow.Close(); }
            }

        }


        #endregion

        #region Event Handlers
        private void previewIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedIconOverlay();

        }


        private void ComboFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboFolders.SelectedItem == null) return;
            // ItemsSource is cleared first so the list rebinds to the new filtered sequence.
            IconsList.ItemsSource = null;
            // Filters the whole icon collection by the folder value of the chosen Folder item.
            IconsList.ItemsSource = Main.ModelViewModel.Icons.Where((Icon a) => a.Folder == ((Folder)ComboFolders.SelectedItem).folder);

        }

        private void clearSearchButton_Click(object sender, RoutedEventArgs e)
        {
            InputSearch.Text = "";
        }

        #region Checkboxes

        private void ApplyShadow_Unchecked(object sender, RoutedEventArgs e)
        {
            // Dims and disables the shadow settings, turns shadow off in the model and reapplies
            // the main icon transforms.
            ShadowEffectsGrid.IsEnabled = false;
            ShadowEffectsGrid.Opacity = 0.4;
            Main.ModelViewModel.MyMainIconProperties.AsShadow = false;
            Apply_Effects_MainIcon();
        }

        private void ApplyShadowOverlay_Checked(object sender, RoutedEventArgs e)
        {
            // Enables and undims the overlay shadow settings and turns overlay shadow on; the
            // unchecked handler below reverses all three.
            ShadowOverlayEffectsGrid.IsEnabled = true;
            ShadowOverlayEffectsGrid.Opacity = 1;
            Main.ModelViewModel.MyOverlayIconProperties.AsShadow = true;
        }

        private void ApplyShadowOverlay_Unchecked(object sender, RoutedEventArgs e)
        {
            ShadowOverlayEffectsGrid.IsEnabled = false;
            ShadowOverlayEffectsGrid.Opacity = 0.4;
            Main.ModelViewModel.MyOverlayIconProperties.AsShadow = false;
        }
        #endregion

        #region Sliders
        private void sliderShapeStrokeSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Named elements can still be null while InitializeComponent applies slider values
            // from XAML, which raises ValueChanged early; the guard skips those calls.
            if (borderico1 == null) return;
            borderico1.BorderThickness = new Thickness(sliderShapeStrokeSize.Value);

            // A border with no brush draws nothing, so white is used until a border colour is
            // picked.
            if (borderico1.BorderBrush == null) borderico1.BorderBrush = Brushes.White;
        }

        private void sliderShapeSize_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (borderico1 == null) return;
            // Keeps the shape square: width and height both follow the one slider.
            borderico1.Width = sliderShapeSize.Value;
            borderico1.Height = sliderShapeSize.Value;
        }
        private void sliderImageStrokeSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Rewrites stroke-width on every element of the main SVG on each slider change and
            // saves the file each time.
            if(Main.ModelViewModel.MyMainIconProperties.TempFile==null) return;

            // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
            System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

            XElement root = doc.Root;

            var spaths = root.Descendants()
                .Select(svg_path => svg_path).ToList();

            foreach (var path in spaths)
            {

                // Some paths don't yet has a style. But in order to use custom stroke the stroke properties have to be setup in the path.
                if (path.Attributes().Where(a => a.Name == "stroke-width").Count() > 0)
                {
                    // Convert.ToInt32 rounds half to even, so 2.5 writes "2" and 3.5 writes "4".
                    path.Attributes().Where(a => a.Name == "stroke-width").ToList().ForEach(c => c.Value = Convert.ToInt32(sliderImageStrokeSize.Value).ToString());
                }
                else
                {
                    path.SetAttributeValue("stroke-width", Convert.ToInt32(sliderImageStrokeSize.Value).ToString());
                    // Elements that lacked stroke-width also get a white stroke when they had
                    // none; elements that already had a width keep whatever stroke they had.
                    if (path.Attributes().Where(a => a.Name == "stroke").Count() == 0) path.SetAttributeValue("stroke", "white");
                }
            }

            doc.Save(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);
            this.Icon.Source = new Uri(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

        }
        private void sliderImageStrokeOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Works like the stroke width handler but writes the slider value without rounding and
            // adds no stroke colour.
            if(Main.ModelViewModel.MyMainIconProperties.TempFile ==null) return;

            // Loads the .swg file into an XDocument. It reads the whole file and holds it in RAM.
            System.Xml.Linq.XDocument doc = XDocument.Load(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);

            XElement root = doc.Root;

            var spaths = root.Descendants()
                .Select(svg_path => svg_path).ToList();

            foreach (var path in spaths)
            {

                // Some paths don't yet has a style. But in order to use custom stroke the stroke properties have to be setup in the path.
                if (path.Attributes().Where(a => a.Name == "stroke-opacity").Count() > 0)
                {
                    path.Attributes().Where(a => a.Name == "stroke-opacity").ToList().ForEach(c => c.Value = sliderImageStrokeOpacity.Value.ToString());

                }
                else
                {
                    path.SetAttributeValue("stroke-opacity", sliderImageStrokeOpacity.Value.ToString());
                }
            }

            doc.Save(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);
            this.Icon.Source = new Uri(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString);
        }
        private void OverlayIconSizeChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void Ico2BorderButton_Click(object sender, RoutedEventArgs e)
        {
            // Sets the overlay border brush directly; ClickedButton and SetChanges are not
            // involved.
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    string myncolor = (string)MyColorPicker.HexColor.Text;
                    Main.ModelViewModel.MyOverlayIconProperties.BorderColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                }
            }

        }

        private void OverlayColorPicker(object sender, RoutedEventArgs e)
        {
            try
            {
                // IconSetColor makes SetChanges rewrite the fills of the overlay SVG after the
                // overlay's Color brush is set; parse errors from either step are swallowed by the
                // catch.
                ClickedButton = ButtonTypes.IconSetColor;

                ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
                {
                    Owner = MyParentWindow
                };
                if (MyColorPicker.ShowDialog() == true)
                {
                    if (MyColorPicker.DialogResult == true)
                    {
                        string myncolor = (string)MyColorPicker.HexColor.Text;
                        Color myncolor2 = (Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor);
                        Main.ModelViewModel.MyOverlayIconProperties.Color = new SolidColorBrush(myncolor2);
                        SetChanges(myncolor);
                    }
                }

            }
            catch { }



        }

        private void OverlayColorDropper(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dropper's preview Fill is turned into its string form and then follows the
                // same overlay path as the picker.
                ClickedButton = ButtonTypes.IconSetColor;

                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyOverlayIconProperties.Color = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                        SetChanges(myncolor);
                    }
                }

            }
            catch { }


        }


        #endregion

        #region TextControls
        private void TextOverlayColorBucket_Click(object sender, RoutedEventArgs e)
        {
            // The text background comes straight from the picker, with no SVG change.
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    string myncolor = (string)MyColorPicker.HexColor.Text;
                    Main.ModelViewModel.MyTextProperties.BackgroundColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                }
            }

        }
        private void TextOverlayColorDropper_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyTextProperties.BackgroundColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));

                    }
                }

            }
            catch { }

        }

        private void TextOverlayBorderStrokeDropper_Click(object sender, RoutedEventArgs e)
        {
            // Opens the colour picker and sets the text border brush from its hex text.
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    string myncolor = (string)MyColorPicker.HexColor.Text;
                    Main.ModelViewModel.MyTextProperties.BorderColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));

                }
            }

        }

        private void TextOverlayBorderStrokePicker_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the colour from the dropper's preview Fill and sets the text border brush.
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyTextProperties.BorderColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));

                    }
                }

            }
            catch { }
        }
        #endregion

        private void sliderIco2BorderSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        private void MainIconSizeChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Apply_Effects_MainIcon();
        }

        private void buttonMainIconColor_Click(object sender, RoutedEventArgs e)
        {
            // MainIconColor makes SetChanges fill the whole main SVG with the colour and rebuild
            // the swatches; the model's Color and MainIconColorIndicator follow. This handler also
            // serves the black fallback swatch from GetSelectiveMainColors.
            ClickedButton = ButtonTypes.MainIconColor;
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };

            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    string myncolor = (string)MyColorPicker.HexColor.Text;

                    // Send as a full alpha and hex color
                    SetChanges(MyColorPicker.HexColor.Text);

                    Main.ModelViewModel.MyMainIconProperties.Color = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(MyColorPicker.HexColor.Text));
                    MainIconColorIndicator.Fill = Main.ModelViewModel.MyMainIconProperties.Color;

                }
            }

        }

        private void sliderMainIconBorderOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Guards against calls during XAML initialisation; the slider runs in percent, so 75
            // stores an opacity of 0.75.
            if (borderico1 == null) return;
            double d = e.NewValue / 100.0;
            Main.ModelViewModel.MyMainIconProperties.BorderOpacity = d;
        }

        #endregion
        private System.Windows.Media.Color ColorConverter(string MyColor)

        {
            // Parses the colour forms found in SVG attributes: rgb(r,g,b) and anything
            // ColorTranslator.FromHtml takes, such as "#f00" or "red". A parse failure is
            // swallowed and default(Color), fully transparent black, is returned, so a value like
            // url(#g) shows as a "#00000000" swatch.
            System.Drawing.Color MyColor2;
            Color MyColor3 = new Color();
            try
            {
                // A trailing ';' left from a style split is dropped, so "#000;" parses.
                if (MyColor.Contains(";")) MyColor = MyColor.Replace(";", "");
                if (MyColor.ToLower().Contains("rgb"))
                {
                    // Only lowercase "rgb(" is stripped; byte.Parse accepts the spaces in
                    // "rgb(255, 0, 10)" but throws on values over 255 or on percentages, which end
                    // in the catch.
                    MyColor = MyColor.Replace("rgb(", "").Replace(")", "");

                    char splitter = ',';
                    string[] rgbparts = MyColor.Split(splitter);

                    MyColor3 = Color.FromArgb(255, byte.Parse(rgbparts[0]), byte.Parse(rgbparts[1]), byte.Parse(rgbparts[2]));
                }
                else
                {
                    // none becomes black, which is why unfilled elements show up as black
                    // swatches.
                    if (MyColor == "none") MyColor = "Black";
                    MyColor2 = System.Drawing.ColorTranslator.FromHtml(MyColor);
                    MyColor3 = Color.FromArgb(MyColor2.A, MyColor2.R, MyColor2.G, MyColor2.B);

                }
            }
            catch
            {
            }
            finally
            {

            }
            return MyColor3;
        }


        #region Text and Rotation Controls


        private void degrees_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each edit of the degrees box reapplies the text transforms.
            Apply_Effects_Text();


        }

        #region Overlay (Footer) Colors
        private void Overlay_Shape_Color_Picker(object sender, RoutedEventArgs e)
        {
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    string myncolor = (string)MyColorPicker.HexColor.Text;
                    // The picker colour goes straight to the overlay's background brush.
                    Main.ModelViewModel.MyOverlayIconProperties.BackgroundColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                }
            }

        }

        private void overlay_shape_color_dropper(object sender, RoutedEventArgs e)
        {
            try
            {
                ClickedButton = ButtonTypes.Ico2Border;
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        // The dropper colour is assigned straight to the overlay's background
                        // brush; SetChanges is not called.
                        Main.ModelViewModel.MyOverlayIconProperties.BackgroundColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                    }
                }

            }
            catch { }

        }

        private void buttonPickerOverlayBorderColor_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    string myncolor = (string)MyColorPicker.HexColor.Text;
                    Main.ModelViewModel.MyOverlayIconProperties.BorderColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                }
            }

        }

        #endregion



        #region Main Icon colors

        private void buttonPickeShapeColor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the other dropper handlers, a failure here is reported in a message box
                // rather than swallowed.
                ClickedButton = ButtonTypes.Background;
                WdColorDropper colordropper = new WdColorDropper();
                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyMainIconProperties.BackgroundColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void buttonPickeShapeBorder_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                ClickedButton = ButtonTypes.Border;
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyMainIconProperties.BorderColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                        SetChanges(myncolor);
                    }
                }

            }
            catch { }

        }

        private void buttonPickerMainColor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // MainIconColor makes SetChanges fill the whole main SVG with the dropped colour
                // and rebuild the swatches.
                ClickedButton = ButtonTypes.MainIconColor;
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyMainIconProperties.Color = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                        SetChanges(myncolor);
                    }
                }

            }
            catch { }

        }

        #endregion
        #region Tab Effects


        private void MainIconShadowColor_Click(object sender, RoutedEventArgs e)
        {
            // Shadow colours are plain brush assignments on the property objects; no SVG file is
            // edited.
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    string myncolor = (string)MyColorPicker.HexColor.Text;
                    Main.ModelViewModel.MyMainIconProperties.ShadowColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                }
            }

        } // Click

        private void MainIconShadowColorDropper_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyMainIconProperties.ShadowColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                    }
                }

            }
            catch { }


        } // Click

        private void OverlayIconShadowColor_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {

                    string myncolor = MyColorPicker.HexColor.Text;
                    Main.ModelViewModel.MyOverlayIconProperties.ShadowColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                }
            }


        }


        private void OverlayIconShadowColorDropper_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyOverlayIconProperties.ShadowColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));
                    }
                }

            }
            catch { }


        }
        #endregion

        #region Foter Texts

        #region Ico2 font

        private void buttonText_Click(object sender, RoutedEventArgs e)
        {
            // Plays the ShowText storyboard taken from this control's resources.
            Storyboard MyStoryboard = this.Resources["ShowText"] as Storyboard;
            MyStoryboard.Begin();
        }
        #endregion

        private void ComboBoxFonts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is a Source string added by FillFontComboBox.
            Main.ModelViewModel.MyTextProperties.FontFamily = new System.Windows.Media.FontFamily(ComboBoxFonts.SelectedItem.ToString());
        }

        private void FontColorPicker_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    SolidColorBrush colorObject = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(MyColorPicker.HexColor.Text));
                    Main.ModelViewModel.MyTextProperties.Color = colorObject;


                }
            }

        }

        private void FontColorDroppper_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyTextProperties.Color = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));

                    }
                }

            }
            catch { }


        }

        private void Font_ShadowColor_Click(object sender, RoutedEventArgs e)
        {
            ColorPicker MyColorPicker = new ColorPicker("#FF" + "000000")
            {
                Owner = MyParentWindow
            };
            if (MyColorPicker.ShowDialog() == true)
            {
                if (MyColorPicker.DialogResult == true)
                {
                    SolidColorBrush colorObject = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(MyColorPicker.HexColor.Text));
                    Main.ModelViewModel.MyTextProperties.ShadowColor = colorObject;


                }
            }
        }

        private void Font_ShadowColor_Dropper_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WdColorDropper colordropper = new WdColorDropper();

                if (colordropper.ShowDialog() == true)
                {
                    if (colordropper.DialogResult == true)
                    {
                        string myncolor = colordropper.PreviewColor.Fill.ToString();
                        Main.ModelViewModel.MyTextProperties.ShadowColor = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(myncolor));


                    }
                }

            }
            catch { }

        }

        #endregion

        #endregion

        #region InputToIco2Controls
        public static void Send(Key key, Key key2)
        {
            // Raises a synthetic KeyDown for key through the input manager as if the primary
            // keyboard had sent it, with a timestamp of 0; without an active presentation source
            // nothing happens.
            if (Keyboard.PrimaryDevice != null)
            {
                if (Keyboard.PrimaryDevice.ActiveSource != null)
                {
                    var e = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key);
                    e.RoutedEvent = Keyboard.KeyDownEvent;
                    InputManager.Current.ProcessInput(e);
                }
            }
        }
        #endregion

        #region Tags

        private void buttonSearchTages_Click(object sender, RoutedEventArgs e)
        {
            // A search term is required before the web lookup.
            if (String.IsNullOrEmpty(textBoxTagName.Text))
            {
                MessageBox.Show("A string to search is required!", "operation canceled", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            else
            {
                // Every assignment to listViewTags.ItemsSource in this control is a List<words>,
                // so the cast holds.
                List<words> tags = (List<words>)listViewTags.ItemsSource;
                using (WebClient wc = new WebClient())
                {
                    string json;
                    try
                    {
                        // Asks the datamuse words endpoint for up to 20 words with a meaning like
                        // the escaped term, so "red car" is sent as "red%20car"; only WebException
                        // is caught.
                        json = wc.DownloadString("https://api.datamuse.com/words?ml=" + Uri.EscapeDataString(textBoxTagName.Text) + "&max=20");
                    }
                    catch (WebException)
                    {
                        MessageBox.Show("Error searching tags!");
                        return;
                    }
                    List<words> results = JsonConvert.DeserializeObject<List<words>>(json);

                    listViewTags.ItemsSource = null;
                    // Results go in front of the existing tags and nothing is de-duplicated, so
                    // searching the same term twice lists its results twice. Clearing ItemsSource
                    // first makes the ListView rebind, since a List<words> raises no change
                    // notifications.
                    listViewTags.ItemsSource = new List<words>(((IEnumerable<words>)results).Concat(tags));

                    wc.Dispose();
                }
                textBlockSearchResults.Text = $"Found {listViewTags.Items.Count.ToString()} tags...";
            }
        }
        private void buttonTags_Click(object sender, RoutedEventArgs e)
        {
            // Plays the ShowTags storyboard taken from this control's resources.
            Storyboard MyStoryboard = this.Resources["ShowTags"] as Storyboard;
            MyStoryboard.Begin();
        }

        private void buttonAddTag_Click(object sender, RoutedEventArgs e)
        {

            List<words> tags = (List<words>)listViewTags.ItemsSource;
            // The manual text is added as typed with score "1"; an empty box adds an entry with an
            // empty word.
            tags.Add(new words() { word = textBoxTagNameManual.Text, score = "1", tags = new List<string>() });

            listViewTags.ItemsSource = null;
            listViewTags.ItemsSource = tags;
            textBoxTagNameManual.Text = "";
            textBlockSearchResults.Text = $"Found {listViewTags.Items.Count.ToString()} tags...";
        }

        private void SaveTags_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                List<words> Mywords = (List<words>)listViewTags.ItemsSource;
                // The icon's Synonyms get a copy of the list, so later ListView edits leave them
                // alone until the next save; the JSON goes to the same Main.Dir path Print reads
                // on open.
                Main.ModelViewModel.SelectedIcon.Synonyms = new List<words>(Mywords);

                using (StreamWriter writer = new StreamWriter(Path.Combine(Main.Dir, Main.ModelViewModel.SelectedIcon.ShortName)))
                {
                    serializer.Serialize(writer, Mywords);

                }
                MessageBox.Show("Tags saved to Icon folder");
            }
            catch
            {
                MessageBox.Show("Error saving tags!");
            }
        }

        private void buttonSearchHelp_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Results are obtained from https://api.datamuse.com");
        }

        private void ClearList_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Reset list to it's last saved state?", "Clear list", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                listViewTags.ItemsSource = null;
                // Restores the Synonyms of the first icon whose Name equals Main.SelectedIcon;
                // SaveTags_Click is what assigns Synonyms, as a copy.
                listViewTags.ItemsSource = new List<words>(Main.ModelViewModel.Icons.Where(icon => icon.Name == Main.SelectedIcon).FirstOrDefault().Synonyms);

            }

        }

        private void listViewTags_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            List<words> wordsList = (List<words>)listViewTags.ItemsSource;


            // When the click landed on a TextBlock, the first tag whose word equals its text
            // becomes selected, so duplicate words select the first of them.
            if (e.OriginalSource.GetType().Name == "TextBlock")
            {
                string name = ((TextBlock)e.OriginalSource).Text;
                listViewTags.SelectedItem = wordsList.Where((words a) => a.word == name).FirstOrDefault();
            }

            MouseButtonEventArgs e2 = e;

            // A fresh one-item menu is built on each right click and opened at once.
            ContextMenu ICO2 = new ContextMenu();


            ICO2.Items.Add(
            new MenuItem
            {
                Header = "Remove tag",
                IsEnabled = true
            }
            );

            //Add the delegates

            ((MenuItem)ICO2.Items[0]).Click += delegate (object a, RoutedEventArgs b)
            {
                // Removal works on wordsList as captured when the menu opened, then rebinds so the
                // ListView and the count update.
                if (listViewTags.SelectedItem == null) return;

                words MyOption = (words)listViewTags.SelectedItem;

                MessageBoxResult result = MessageBox.Show("Remove " + MyOption.word + " from the list ? ", "Clear item", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    wordsList.Remove(MyOption);
                    listViewTags.ItemsSource = null;
                    listViewTags.ItemsSource = wordsList;
                    textBlockSearchResults.Text = $"Found {listViewTags.Items.Count.ToString()} tags...";



                }
            };


            ICO2.IsOpen = true;
        }





        #endregion

        #region Save To Collection

        private void buttonCloseSaveToCollection_Click(object sender, RoutedEventArgs e)
        {
            // Hides the save-to-collection panel without saving.
            SaveToCollection.Visibility = System.Windows.Visibility.Hidden;
        }

        private void foldersTable_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click in the folder table saves straight away through SaveFile.
            SaveFile();
        }

        private void SaveFile()
        {

            if (String.IsNullOrEmpty(IconName.Text))
            {
                // An empty name defaults to the short name of the model's selected icon.
                IconName.Text = Main.GetIconShortname(Main.ModelViewModel.SelectedIcon.Name);
            }

            // Adds ".png" whenever Name differs from the typed text: "home" over Name "home.png"
            // gives "home.png" again, but typing "home.png" over Name "x" gives "home.png.png".
            if (Main.ModelViewModel.MyMainIconProperties.Name != IconName.Text)
            {
                Main.ModelViewModel.MyMainIconProperties.Name = IconName.Text + ".png";
            }

            // With no folder chosen, the first personal folder is used.
            if (Main.ModelViewModel.SelectedPersonalFolder == null) Main.ModelViewModel.SelectedPersonalFolder = Main.ModelViewModel.PersonalFolders.FirstOrDefault();


            // The image goes into the chosen personal folder under the PNG name at ExportSize.
            Util.SaveCanvas2(IcoCanvas, Path.Combine(Main.ModelViewModel.SelectedPersonalFolder.Path, Main.ModelViewModel.MyMainIconProperties.Name), Convert.ToInt32(Main.ModelViewModel.ExportSize));


            // After the model is saved, the personal icon view is refreshed and the folder's count
            // recomputed, before the editor closes.
            Main.ModelViewModel.Save();
            Main.ModelViewModel.ICVPersonalIcons.Refresh();
            Main.ModelViewModel.SelectedPersonalFolder.Count = Main.ModelViewModel.IconsForSelectedPersonalFolder.Count();

            // Close the form
            if (MyParentWindow != null) { MyParentWindow.Close(); }

        }

        private void UpdateSvg_Click(object sender, RoutedEventArgs e)
        {

            //Change the cursor to wait mode
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;


            // With no personal folder yet, the user is first asked to create one and folders are
            // reloaded, so SaveFile has a target; the wait cursor is already set during this
            // dialog.
            if (PersonalFoldersList.Items.Count == 0)
            {

                NewFolderWindow newwindow = new NewFolderWindow()
                {
                    Owner = (Window)Parent
                };
                newwindow.ShowDialog();
                Main.LoadFolders();

            }


            SaveFile();
            //Back to normal cursor.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;


        }

        #endregion

        #region Load File

        private void LoadFile()
        {
            string filename = "";
            // An empty MyNewFile means asking for a package with a WinForms dialog opened in the
            // selected personal folder; an empty FileName after it means nothing was chosen.
            if (String.IsNullOrEmpty(MyNewFile))
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog
                {
                    InitialDirectory = Main.ModelViewModel.SelectedPersonalFolder.folder,
                    DefaultExt = ".kme"
                };

                ofd.ShowDialog();

                if (ofd.FileName == "")
                {
                    MessageBox.Show("No file selected!");
                    return;
                }
                filename = ofd.FileName;

            }
            else
            {
                filename = MyNewFile;
            }

            //Create a temporary directory to work with the data
            var MyTemporaryDirectory = Helpers.GetTemporaryDirectory();

            //make sure directory has been creyated
            if (string.IsNullOrEmpty(MyTemporaryDirectory))
            {
                MessageBox.Show("Error creating tem dir.");
                return;
            }

            //Extract the file to the newly cretaed directory
            ZipFile.ExtractToDirectory(filename, MyTemporaryDirectory);

            // Deserialize Icon Properties to the current object

            Main.ModelViewModel.MyMainIconProperties = new IconProperties();
            // Fresh defaults come first, so any layer whose JSON is missing from the package keeps
            // them: text off and black, overlay off with Size 96 at Left and Top 468.
            Main.ModelViewModel.MyTextProperties = new TextProperties() { IsActive = false, Color = System.Windows.Media.Brushes.Black };
            Main.ModelViewModel.MyOverlayIconProperties = new IconProperties() { Size = 96, Left = 468, Top = 468, IsActive = false };

            // Only files at the top level of the extracted folder are listed, and names below are
            // matched by Contains on the full path.
            string[] Myfiles = Directory.GetFiles(MyTemporaryDirectory);

            //Load MyMainIconProperties

            string MyFileProperties = Myfiles.Where(file => file.Contains("icon_properties.json")).FirstOrDefault();
            string MyFileProperties1 = Myfiles.Where(file => file.Contains("overlay_properties.json")).FirstOrDefault();
            string MyFileProperties2 = Myfiles.Where(file => file.Contains("text_properties.json")).FirstOrDefault();



            // The stored TempFile only supplies a file name: the extracted file whose path
            // contains it becomes both TempFile and OriginalFile, so later SVG edits write into
            // the temporary folder rather than where the icon first came from.
            if (MyFileProperties != null)
            {
                Main.ModelViewModel.MyMainIconProperties = Helpers.JsonDesSerialize<IconProperties>(MyFileProperties) as IconProperties;
                string FileMainIcon = Myfiles.Where(file => file.Contains(Path.GetFileName(Main.ModelViewModel.MyMainIconProperties.TempFile.OriginalString))).FirstOrDefault();

                Main.ModelViewModel.MyMainIconProperties.TempFile = new Uri(FileMainIcon);
                Main.ModelViewModel.MyMainIconProperties.OriginalFile = FileMainIcon;
            }

            // The overlay is rebound to its extracted file the same way.
            if (MyFileProperties1 != null)
            {
                Main.ModelViewModel.MyOverlayIconProperties = Helpers.JsonDesSerialize<IconProperties>(MyFileProperties1) as IconProperties;
                string OverlayFile = Myfiles.Where(file => file.Contains(Path.GetFileName(Main.ModelViewModel.MyOverlayIconProperties.TempFile.OriginalString))).FirstOrDefault();
                Main.ModelViewModel.MyOverlayIconProperties.TempFile = new Uri(OverlayFile);
                Main.ModelViewModel.MyOverlayIconProperties.OriginalFile = OverlayFile;
            }



            // Without text_properties.json the defaults set above stay in effect.
            if (MyFileProperties2 != null)
                Main.ModelViewModel.MyTextProperties = Helpers.JsonDesSerialize<TextProperties>(MyFileProperties2) as TextProperties;

        }



        #endregion



        // Dragg window..
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Left-button presses anywhere in the grid drag the host window.
            if (e.ChangedButton == MouseButton.Left)
                MyParentWindow.DragMove();
        }

        private void OverlayIconGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedIconOverlay();

        }

        private void ResetIconEvent(object sender, RoutedEventArgs e)
        {
            // Reloads the package into new property objects from a fresh temporary folder, so
            // edits saved to the previous temp files are left behind; with no MyNewFile the open
            // dialog appears again.
            LoadFile();
        }

        private void IconShape_Checked(object sender, RoutedEventArgs e)
        {
            // One handler serves the radio buttons of all three layers; the sender's Name picks
            // the layer and the shape.
            RadioButton mysender = sender as RadioButton;

            if (mysender.IsChecked == true)
            {
                if (mysender.Name.ToString() == "Ico1_toggleButtonRect") Main.ModelViewModel.MyMainIconProperties.ShapeType = ShapeType.Rectangle;
                if (mysender.Name.ToString() == "Ico1_toggleButtonRoundedRect") Main.ModelViewModel.MyMainIconProperties.ShapeType = ShapeType.RoundedRectangle;
                if (mysender.Name.ToString() == "Ico1_toggleButtonEllipse") Main.ModelViewModel.MyMainIconProperties.ShapeType = ShapeType.Ellipse;
                if (mysender.Name.ToString() == "Ico1_toggleButtonHex") Main.ModelViewModel.MyMainIconProperties.ShapeType = ShapeType.Hexagone;


                if (mysender.Name.ToString() == "toggleShapeOverlay_Rectangle") Main.ModelViewModel.MyOverlayIconProperties.ShapeType = ShapeType.Rectangle;
                if (mysender.Name.ToString() == "toggleShapeOverlay_RoundedRect") Main.ModelViewModel.MyOverlayIconProperties.ShapeType = ShapeType.RoundedRectangle;
                if (mysender.Name.ToString() == "toggleShapeOverlay_Ellipse") Main.ModelViewModel.MyOverlayIconProperties.ShapeType = ShapeType.Ellipse;


                if (mysender.Name.ToString() == "toggleButton6") Main.ModelViewModel.MyTextProperties.ShapeType = ShapeType.Rectangle;
                if (mysender.Name.ToString() == "toggleButton7") Main.ModelViewModel.MyTextProperties.ShapeType = ShapeType.RoundedRectangle;
            }

            // Each group with no button checked falls back to ShapeType.None.
            if (Ico1_toggleButtonRect.IsChecked == false && Ico1_toggleButtonRoundedRect.IsChecked == false && Ico1_toggleButtonEllipse.IsChecked == false && Ico1_toggleButtonHex.IsChecked == false)
                Main.ModelViewModel.MyMainIconProperties.ShapeType = ShapeType.None;

            if (toggleShapeOverlay_Rectangle.IsChecked == false && toggleShapeOverlay_RoundedRect.IsChecked == false && toggleShapeOverlay_Ellipse.IsChecked == false)
                Main.ModelViewModel.MyOverlayIconProperties.ShapeType = ShapeType.None;

            if (toggleButton6.IsChecked == false && toggleButton7.IsChecked == false)
                Main.ModelViewModel.MyTextProperties.ShapeType = ShapeType.None;


            // == on brushes compares references, so only the shared Brushes.Transparent instance
            // counts as transparent; either icon layer without a usable background gets a slate
            // blue fill and border whenever any shape button changes.
            if (Main.ModelViewModel.MyMainIconProperties.BackgroundColor == null || Main.ModelViewModel.MyMainIconProperties.BackgroundColor == Brushes.Transparent)
            {
                Main.ModelViewModel.MyMainIconProperties.BorderColor = Brushes.DarkSlateBlue;
                Main.ModelViewModel.MyMainIconProperties.BackgroundColor = Brushes.SlateBlue;
            }

            if (Main.ModelViewModel.MyOverlayIconProperties.BackgroundColor == null || Main.ModelViewModel.MyOverlayIconProperties.BackgroundColor == Brushes.Transparent)
            {
                Main.ModelViewModel.MyOverlayIconProperties.BorderColor = Brushes.DarkSlateBlue;
                Main.ModelViewModel.MyOverlayIconProperties.BackgroundColor = Brushes.SlateBlue;
            }

            // The shape and border colour editors are usable only while the main icon has a shape.
            if (Main.ModelViewModel.MyMainIconProperties.ShapeType == ShapeType.None)
            {
                GridShapeColorEditor.IsEnabled = false;
                GridBorderColorEditor.IsEnabled = false;
            }
            else
            {
                GridShapeColorEditor.IsEnabled = true;
                GridBorderColorEditor.IsEnabled = true;
            }

        }

        private void SliderRotationIco1Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            Apply_Effects_MainIcon();
        }

        private void sliderRotation_Font_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Apply_Effects_Text();
        }

        private void FlipHorizontal_Click(object sender, RoutedEventArgs e)
        {
            Apply_Effects_MainIcon();
        }

        private void FlipVertical_Click(object sender, RoutedEventArgs e)
        {
            Apply_Effects_MainIcon();
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            Apply_Effects_Text();
        }

        private void OverlayIcon_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void borderico1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking a layer on the canvas opens its tab: 0 for the main icon, 1 for the
            // overlay, 2 for the text.
            if (MyTabControl.SelectedIndex != 0) MyTabControl.SelectedIndex = 0;
        }

        private void borderico2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MyTabControl.SelectedIndex != 1) MyTabControl.SelectedIndex = 1;
        }

        private void BorderFontOverlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MyTabControl.SelectedIndex != 2) MyTabControl.SelectedIndex = 2;
        }

        private void ShowLimits_Checked(object sender, RoutedEventArgs e)
        {
            // Shows a 1 pixel outline around both icon containers, replacing any thickness set by
            // the shape stroke slider.
            borderico1.BorderThickness = new Thickness(1);
            borderico2.BorderThickness = new Thickness(1);
        }

        private void ShowLimits_Unchecked(object sender, RoutedEventArgs e)
        {
            borderico1.BorderThickness = new Thickness(0);
            borderico2.BorderThickness = new Thickness(0);
        }

        private void MyTextOverlayDragObject_DragBegun(object sender, MouseEventArgs e)
        {
            // Math.Round with two digits turns 12.3456 into 12.35.
            Txt_Cnv_Left = Math.Round(Canvas.GetLeft(BorderFontOverlay), 2);
            Txt_Cnv_Top = Math.Round(Canvas.GetTop(BorderFontOverlay), 2);
        }

        private void MyTextOverlayDragObject_DragFinished(object sender, MouseEventArgs e)
        {
            if (BorderFontOverlay.RenderTransform != null)
            {
                // The stored position is the start position plus the drag translation: a start
                // Left of 100 dragged 25 to the right gives 125. Apply_Effects_Text then swaps in
                // a transform with no translation.
                Main.ModelViewModel.MyTextProperties.Left = Txt_Cnv_Left + BorderFontOverlay.RenderTransform.Value.OffsetX;
                Main.ModelViewModel.MyTextProperties.Top = Txt_Cnv_Top + BorderFontOverlay.RenderTransform.Value.OffsetY;
                Apply_Effects_Text();
            }
        }

        private void Ico1DragBehaviour_DragFinished(object sender, MouseEventArgs e)
        {

            if (borderico1.RenderTransform != null)
            {
                // The drag translation is added to the model's own Left and Top;
                // Apply_Effects_MainIcon then replaces RenderTransform with an offset-free group
                // so the same drag is not counted twice.
                Main.ModelViewModel.MyMainIconProperties.Left = Main.ModelViewModel.MyMainIconProperties.Left + borderico1.RenderTransform.Value.OffsetX;
                Main.ModelViewModel.MyMainIconProperties.Top = Main.ModelViewModel.MyMainIconProperties.Top + borderico1.RenderTransform.Value.OffsetY;
                Apply_Effects_MainIcon();
            }

        }

        private void Ico2DragBehaviour_DragFinished(object sender, MouseEventArgs e)
        {
            if (borderico2.RenderTransform != null)
            {

                // Same bookkeeping for the overlay, followed by Apply_Effects_Overlay.
                Main.ModelViewModel.MyOverlayIconProperties.Left = Main.ModelViewModel.MyOverlayIconProperties.Left + borderico2.RenderTransform.Value.OffsetX;
                Main.ModelViewModel.MyOverlayIconProperties.Top = Main.ModelViewModel.MyOverlayIconProperties.Top + borderico2.RenderTransform.Value.OffsetY;
                Apply_Effects_Overlay();
            }
        }

        private void RadioExportSize_Checked(object sender, RoutedEventArgs e)
        {
            // The radio's Tag holds the size, so a Tag of "256" sets ExportSize to 256;
            // Convert.ToInt32 throws on a Tag that is not a number.
            Main.ModelViewModel.ExportSize = Convert.ToInt32(((RadioButton)sender).Tag);
        }

        public class Colors
        {
            public string Name { get; set; }
            public SolidColorBrush Color { get; set; }
        }

        public struct RgbColors
        {
            /// <summary>
            /// Four colour channels kept as strings.
            /// </summary>
            public string A;
            public string R;
            public string G;
            public string B;
        }
    }
}
