/*
 * Implements a colour-picking dialog. The user can type a hex value, edit RGB or HSL number boxes,
 * click a sampled colour area, open a separate dropper window, click a recent swatch or choose a
 * named brush from a menu. Every path turns its input into a WPF Color and then rewrites the hex
 * box, the six number boxes, both preview rectangles and SelectedColor, and most paths also update
 * scolor. System.Drawing.Color supplies hue, brightness and saturation for display, and
 * ColorExtensions converts HSL edits back to RGB. The Moving and userinput flags keep these
 * rewrites from feeding back through the TextChanged handlers. Recent colours live in the queue at
 * Main.RecenteColors, which the constructor loads and the Closed handler saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Windows.Automation;
using System.Windows.Markup;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : Window
    {
        /// <summary>
        /// Holds the current colour, always with a leading '#', starting with the one the dialog
        /// opened with. OnActivated redraws every field from this value, so every pick and edit
        /// is stored here as well.
        /// </summary>
        String scolor = null;
        /// <summary>
        /// Brush handed back to the caller. The pick paths replace it, but the system-colour and
        /// transparent buttons close after setting only HexColor.Text.
        /// </summary>
        public Brush SelectedColor { get; private set; }
        /// <summary>
        /// True only while HexColor_TextChanged applies typed hex. The RGB and HSL handlers then
        /// leave the hex box alone so the user's own text is not rewritten while they type.
        /// </summary>
        bool userinput = false;
        /// <summary>
        /// Set to a new dropper window on each call to CallColorDropper.
        /// </summary>
        WdColorDropper colordropper;
        /// <summary>
        /// When true, RGBTextChanged ignores every edit to the RGB boxes.
        /// </summary>
        bool HSL = false;
        /// <summary>
        /// Accepts a colour with or without '#', such as "FF8000" or "#FF8000"; null or empty falls
        /// back to black. HexColor shows the digits without '#', while scolor keeps the '#' form
        /// that ColorConverter can parse.
        /// </summary>
        public ColorPicker(String color)
        {
            InitializeComponent();           
            // Runs before GetRecentColors so the swatch strip is built from the queue as this call
            // leaves it.
            Main.LoadRecentColors();
            this.Closed += ColorPicker_Closed;
            if (string.IsNullOrEmpty(color))
            {
                color = "000000";
            }
            this.Focus();
            // Removing every '#' and then adding one back leaves exactly one leading '#', whatever
            // the caller passed.
            color = color.Replace("#", "");
           scolor = color;
           if (scolor.Substring(0,1) !="#")
           {
               scolor = "#" + scolor;
           }
           HexColor.Text = color;
            Color SelectedColor = (Color)ColorConverter.ConvertFromString(scolor);
           
            PreviewColor.Fill = new SolidColorBrush(SelectedColor);
            PreviewColor_ToSelect.Fill = PreviewColor.Fill;
            this.SelectedColor = PreviewColor.Fill;
            RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();

            // GetHue, GetBrightness and GetSaturation come from System.Drawing.Color. For
            // (255,128,0) they return about 30.1, 0.5 and 1.0, which the boxes show as 30, 50 and
            // 100.
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            HueBox.MyTexyBox.Text = Math.Round(SelectedColor2.GetHue(), 0).ToString();            
            // Brightness and saturation are rounded to two decimals and scaled to 0-100, the scale
            // the lightness and saturation handlers divide back by 100.
            LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetBrightness(), 2) * 100).ToString();
            SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetSaturation(), 2) * 100).ToString();

            GetRecentColors();

            // Hovering over RecColorPreview only previews a colour, a left click commits it, and
            // releasing the button clears Moving.
            this.KeyDown += ColorPicker_KeyDown;
            RecColorPreview.MouseLeftButtonDown += RecColorPreview_MouseLeftButtonDown;
            RecColorPreview.MouseUp += RecColorPreview_MouseUp;

            RecColorPreview.MouseMove += RecColorPreview_MouseMove;
        }

        private void ColorPicker_Closed(object sender, EventArgs e)
        {
            Main.SaveRecentColors();
            // Picks and typing leave bare digits in HexColor, so the '#' is added here and the
            // text starts with '#' once the window has closed.
            if (!HexColor.Text.StartsWith("#"))
                HexColor.Text = "#" + HexColor.Text;
        }

        /// <summary>
        /// Escape cancels the dialog, like the cancel button.
        /// </summary>
        private void ColorPicker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
                this.Close();
            }
        }

        /// <summary>
        /// Redraws every box and preview from scolor each time the window is activated, including
        /// when the modal dropper window closes. A pick only survives activation if it was also
        /// written to scolor. HexColor shows scolor exactly as stored, with its '#' and any alpha
        /// digits.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            if (!string.IsNullOrEmpty(scolor))
            {
                Color SelectedColor = (Color)ColorConverter.ConvertFromString(scolor);
                this.SelectedColor = new SolidColorBrush(SelectedColor);
                System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
                HexColor.Text = scolor;
                GS1.Color = SelectedColor;
                RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
                GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
                BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();
                HueBox.MyTexyBox.Text = Math.Round(SelectedColor2.GetHue(), 0).ToString();
                LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetBrightness(), 2) * 100).ToString();
                SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetSaturation(), 2) * 100).ToString();
                PreviewColor.Fill = new SolidColorBrush(SelectedColor);
                PreviewColor_ToSelect.Fill = new SolidColorBrush(SelectedColor);

                // HexColor_TextChanged acts only while the box is focused, so making it
                // unfocusable keeps the programmatic write above from being treated as typing. A
                // click makes it focusable again.
                HexColor.Focusable = false;
                // Removing the handler before adding it means repeated activations attach it only
                // once.
                HexColor.MouseLeftButtonDown -= HexColor_MouseLeftButtonDown;
                HexColor.MouseLeftButtonDown += HexColor_MouseLeftButtonDown;
            }
        }

        private void HexColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HexColor.Focusable = true;
        }

        /// <summary>
        /// Adds a colour string at the newest end of the shared recent-colour queue, creating the
        /// queue if needed.
        /// </summary>
        private void AddColorToRecent(String NewColor)
        {
            if (Main.RecenteColors==null)
                Main.RecenteColors = new Queue<string>();

            // The size check runs before the add. With 41 entries the oldest is dropped and the
            // new one added, keeping 41; with 40 nothing is dropped and the queue grows to 41.
            if (Main.RecenteColors.Count>40)
                 Main.RecenteColors.Dequeue();
            if (Main.RecenteColors.Contains(NewColor))
            {
                List<string> colors = Main.RecenteColors.ToList();
                // Every entry containing the new string is removed and the queue is rebuilt in the
                // same order, so a repeated colour moves to the newest end instead of appearing
                // twice.
                colors.RemoveAll(c => c.Contains(NewColor));
                Main.RecenteColors = new Queue<string>(colors);
            }

            Main.RecenteColors.Enqueue(NewColor);
        }      

        /// <summary>
        /// Builds one clickable 22x22 swatch per queue entry in Wrap_Latest_Colors. Any exception
        /// is swallowed, so an unparsable entry stops the loop and leaves only the swatches drawn
        /// before it.
        /// </summary>
        private void GetRecentColors()
        {
            try
            {
                if (Main.RecenteColors==null)
                    Main.RecenteColors=new Queue<string>();

                if (Main.RecenteColors.Count==0)
                {
                    // An empty queue is seeded with 39 black entries, from i = 1 to 39, and a
                    // matching black swatch is drawn for each.
                    for (int i = 1; i < 40; i++)
                    {
                        Main.RecenteColors.Enqueue("#000000");
                        Rectangle rc = new Rectangle() { Width = 22, Height = 22, Margin = new Thickness(2),Fill=new SolidColorBrush(Colors.Black) };
                        rc.MouseLeftButtonDown += new MouseButtonEventHandler(Rectangle_MouseLeftButtonDown);
                        Wrap_Latest_Colors.Children.Add(rc);
                    }
                    // Returns before the Clear below, so the placeholder swatches are added to
                    // whatever the panel already holds.
                    return;
                }
                Wrap_Latest_Colors.Children.Clear();
                String[] scolors = new string[Main.RecenteColors.Count];
                Main.RecenteColors.CopyTo(scolors, 0);
             
                // CopyTo lists entries oldest first, so walking backwards puts the newest colour
                // in the first swatch.
                for (int i=scolors.Length-1;i>=0;i--)
                {
                    Color ccolor = (Color)ColorConverter.ConvertFromString(scolors[i]);
                    Rectangle rc = new Rectangle() { Width = 22, Height = 22, Margin = new Thickness(2),Fill=new SolidColorBrush(ccolor) };
                    rc.MouseLeftButtonDown += new MouseButtonEventHandler(Rectangle_MouseLeftButtonDown);
                    Wrap_Latest_Colors.Children.Add(rc);
                }
                
            }catch (Exception)
            {
            }

        }

       

        /// <summary>
        /// Ends the hover state that RecColorPreview_MouseMove started.
        /// </summary>
        private void RecColorPreview_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Moving = false;
        }
        /// <summary>
        /// Commits the colour under the pointer in RecColorPreview. It centres FineSlector on the
        /// pointer, renders the area to a bitmap and reads the one pixel at the pointer. A failure
        /// in any step returns silently.
        /// </summary>
        void GetColor()
        {
            try
            {

                FineSlector.Visibility = Visibility.Visible;
                Point mousePosition = Mouse.GetPosition(RecColorPreview);

                // Offsetting by half the marker's size centres it on the pointer; for a 10-wide
                // marker at x = 40 the left margin is 35.
                FineSlector.Margin = new Thickness(mousePosition.X - (FineSlector.Width / 2), mousePosition.Y - (FineSlector.Height / 2), 0, 0);
                    // At 96 dpi one device-independent unit is one pixel, so the mouse coordinates
                    // index the bitmap directly.
                    RenderTargetBitmap bitmap = new RenderTargetBitmap((int)RecColorPreview.ActualWidth, (int)RecColorPreview.ActualHeight, 96, 96, PixelFormats.Default);
                    bitmap.Render(RecColorPreview);

                    if (mousePosition.X<=bitmap.PixelWidth && mousePosition.Y<=bitmap.PixelHeight)
                    {
                        var cb = new CroppedBitmap(bitmap, new Int32Rect((int)mousePosition.X,(int)mousePosition.Y,1,1));
                         var pixels = new byte[4];
                        // The four bytes come back in blue, green, red, alpha order, as the
                        // indexes below show.
                        cb.CopyPixels(pixels, 4, 0);             
                        // FromRgb forces full opacity, so scolor reads "#FFRRGGBB". Pixel bytes
                        // {0x99,0x66,0x33,0xFF} give "#FF336699", and the hex box shows "336699".
                        // The preview below keeps the pixel's real alpha.
                        scolor = Color.FromRgb(pixels[2], pixels[1], pixels[0]).ToString();
                        HexColor.Text = scolor.ToString().Length==9 ? scolor.ToString().Replace("#FF", "") : scolor.ToString();
                        Color SelectedColor = (Color)ColorConverter.ConvertFromString(scolor.ToString());                        
                        System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
                        PreviewColor.Fill = new SolidColorBrush(Color.FromArgb(pixels[3], pixels[2], pixels[1], pixels[0]));
                        PreviewColor_ToSelect.Fill = PreviewColor.Fill;
                        this.SelectedColor = PreviewColor.Fill;
                        RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
                        GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
                        BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();
                        HueBox.MyTexyBox.Text = Math.Round(SelectedColor2.GetHue(), 0).ToString();
                        LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetBrightness(), 2) * 100).ToString();
                        SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetSaturation(), 2) * 100).ToString();
                    }
            }
            catch
            {
                return;
            }
            
        }

        /// <summary>
        /// Opens the dropper window modally and, only when it returns true, copies its preview
        /// colour into every field and adds it to the recent colours.
        /// </summary>
        public void CallColorDropper()
        {
            colordropper = new WdColorDropper();
           
            if (colordropper.ShowDialog()==true && colordropper.DialogResult==true)
            {
                // The brush text "#FF336699" becomes "#336699" for scolor and "336699" for the hex
                // box.
                scolor = colordropper.PreviewColor.Fill.ToString().Replace("#FF","#");
                HexColor.Text = colordropper.PreviewColor.Fill.ToString().Replace("#FF", ""); ;
                this.SelectedColor = colordropper.PreviewColor.Fill;
                 Color SelectedColor = (Color)ColorConverter.ConvertFromString(this.SelectedColor.ToString());
                 System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
                GS1.Color = SelectedColor;
                RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
                GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
                BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();
                HueBox.MyTexyBox.Text = Math.Round(SelectedColor2.GetHue(), 0).ToString();
                SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetSaturation(), 2) * 100).ToString();
                LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetBrightness(), 2) * 100).ToString();
               
                PreviewColor.Fill = new SolidColorBrush(SelectedColor);
                PreviewColor_ToSelect.Fill = new SolidColorBrush(SelectedColor);
                // Stores the "#RRGGBB" form, while Button_ok_Click stores Chosen.ToString() in the
                // "#AARRGGBB" form.
                AddColorToRecent(scolor);
            }
        }
        /// <summary>
        /// Set while the pointer moves over RecColorPreview and during swatch or menu picks. It
        /// stays set until MouseUp, RecColorPreview_MouseLeave, the end of a pick or a failed hover
        /// sample clears it. While it is set, the HSL and RGB TextChanged handlers return at once,
        /// so rewriting the boxes does not trigger a recalculation.
        /// </summary>
        bool Moving = false;
        /// <summary>
        /// Samples the pixel under the pointer the same way GetColor does, but updates only
        /// PreviewColor_ToSelect, so hovering shows a candidate without committing it.
        /// </summary>
        private void RecColorPreview_MouseMove(object sender, MouseEventArgs e)
        {
            Moving = true;
            
            try
            {
                #region Color Picker
                Point mousePosition = Mouse.GetPosition(RecColorPreview);             
                    RenderTargetBitmap bitmap = new RenderTargetBitmap((int)RecColorPreview.ActualWidth, (int)RecColorPreview.ActualHeight, 96, 96, PixelFormats.Default);
                    bitmap.Render(RecColorPreview);
                    if (mousePosition.X <= bitmap.PixelWidth && mousePosition.Y <= bitmap.PixelHeight)
                    {
                        var cb = new CroppedBitmap(bitmap, new Int32Rect((int)mousePosition.X, (int)mousePosition.Y, 1, 1));
                        var pixels = new byte[4];
                        cb.CopyPixels(pixels, 4, 0);
                        
                      PreviewColor_ToSelect.Fill = new SolidColorBrush(Color.FromArgb(pixels[3], pixels[2], pixels[1], pixels[0]));                       
                    }
                }

            catch
            {
                // A failed sample also drops the hover state, so the box handlers work again.
                Moving = false;
                return;
            }
            #endregion
        }

        

        private void RecColorPreview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GetColor();
        }

        /// <summary>
        /// Cancels the dialog.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Dropper_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CallColorDropper();
        }

        /// <summary>
        /// Commits the colour of a clicked recent swatch. The brush text "#FFRRGGBB" loses its
        /// "#FF" in the hex box when it is nine characters long. Swatch picks are not added to the
        /// recent colours again.
        /// </summary>
        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Keeps the TextChanged handlers idle while the six boxes are rewritten below.
            Moving = true;
            this.SelectedColor = ((Rectangle)sender).Fill;
            scolor = this.SelectedColor.ToString();
            HexColor.Text = this.SelectedColor.ToString().Length == 9 ? this.SelectedColor.ToString().Replace("#FF", "") : this.SelectedColor.ToString();
            Color SelectedColor = (Color)ColorConverter.ConvertFromString(this.SelectedColor.ToString());
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            GS1.Color = SelectedColor;
            RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();
            HueBox.MyTexyBox.Text = Math.Round(SelectedColor2.GetHue(), 0).ToString();
            SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetSaturation(), 2) * 100).ToString();
            LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetBrightness(), 2) * 100).ToString();
           
            PreviewColor.Fill = new SolidColorBrush(SelectedColor);
           PreviewColor_ToSelect.Fill = new SolidColorBrush(SelectedColor);
            Moving = false;
        }

        /// <summary>
        /// Applies a typed hue. It converts the current RGB boxes to HLS, swaps in the new hue
        /// while keeping lightness and saturation, and converts back to an opaque colour. It
        /// returns early when the box already shows the rounded hue of the current RGB, which is
        /// the case after any programmatic rewrite.
        /// </summary>
        private void HueBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Moving) return;
            if (HexColor.Text==null) return;
            
            // int.Parse expects all three RGB boxes to hold whole numbers.
            int Red = int.Parse(RedBox.MyTexyBox.Text);
            int Green = int.Parse(GreenBox.MyTexyBox.Text);
            int Blue = int.Parse(BlueBox.MyTexyBox.Text);

            double h, l, s;
            ColorExtensions.RgbToHls(Red, Green, Blue, out h, out l, out s);
            if (Math.Round(h, 0).ToString()==HueBox.MyTexyBox.Text) return;
            double Hue;
            // Text that is not a number leaves Hue at 0.
            double.TryParse(HueBox.MyTexyBox.Text, out Hue);
            // Values above 360 are capped and written back to the box, so "400" becomes "360".
            if (Hue>360)
            {
                Hue = 360;
                HueBox.MyTexyBox.Text = "360";
            }

            h = Hue;
            

            // Lightness and saturation come from the current RGB, so editing hue alone cannot
            // change them.
            ColorExtensions.HlsToRgb(h, l, s, out Red, out Green, out Blue);
            Color SelectedColor = Color.FromArgb(255, (byte)Red, (byte)Green, (byte)Blue);
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            // While HexColor_TextChanged is driving this update, the hex box is left as typed.
            if (!userinput)
                HexColor.Text = SelectedColor.ToString().Length == 9 ? SelectedColor.ToString().Replace("#FF", "") : SelectedColor.ToString();
            GS1.Color = SelectedColor;
            RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();

            this.SelectedColor = new SolidColorBrush(SelectedColor);
            PreviewColor.Fill = this.SelectedColor;
            PreviewColor_ToSelect.Fill = this.SelectedColor;
        }

        /// <summary>
        /// Same path as HueBox_TextChanged, but for lightness. The box holds a percentage and l is
        /// a 0-1 fraction, so "75" becomes 0.75 before converting back to RGB.
        /// </summary>
        private void LightnessBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Moving) return;
            if (this.SelectedColor == null) return;

            int Red = int.Parse(RedBox.MyTexyBox.Text);
            int Green = int.Parse(GreenBox.MyTexyBox.Text);
            int Blue = int.Parse(BlueBox.MyTexyBox.Text);

            double h, l, s;
            ColorExtensions.RgbToHls(Red, Green, Blue, out h, out l, out s);
            // The current lightness is formatted exactly as the box shows it, so a box that
            // already matches the RGB value causes no update.
            if ((Math.Round(l, 2) * 100).ToString() == LightnessBox.MyTexyBox.Text) return;
            double LL;
            double.TryParse(LightnessBox.MyTexyBox.Text, out LL);
            // Values above 100 are capped and written back; text that is not a number becomes 0,
            // which converts to black.
            if (LL > 100)
            {
                LL = 100;
                LightnessBox.MyTexyBox.Text = "100";
            }

            l = (double)LL / 100;
            
            ColorExtensions.HlsToRgb(h, l, s, out Red, out Green, out Blue);
            Color SelectedColor =Color.FromArgb(255, (byte)Red, (byte)Green, (byte)Blue);
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            if (!userinput)
                HexColor.Text = SelectedColor.ToString().Length==9 ? SelectedColor.ToString().Replace("#FF", "") : SelectedColor.ToString();
            GS1.Color = SelectedColor;
            RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();

            this.SelectedColor = new SolidColorBrush(SelectedColor);
            PreviewColor.Fill = this.SelectedColor;
            PreviewColor_ToSelect.Fill = this.SelectedColor;
        }

        /// <summary>
        /// Same path as LightnessBox_TextChanged, but for saturation as a percentage. For example,
        /// "40" becomes s = 0.4, with hue and lightness kept from the current RGB.
        /// </summary>
        private void SaturationBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Moving) return;
            if (this.SelectedColor == null) return;
            int Red = int.Parse(RedBox.MyTexyBox.Text);
            int Green = int.Parse(GreenBox.MyTexyBox.Text);
            int Blue = int.Parse(BlueBox.MyTexyBox.Text);

            double h, l, s;
            ColorExtensions.RgbToHls(Red, Green, Blue, out h, out l, out s);
            // The early return stops rewrites of the box that already match the current colour
            // from being applied again.
            if ((Math.Round(s, 2) * 100).ToString() == SaturationBox.MyTexyBox.Text) return;
            double SS;
            double.TryParse(SaturationBox.MyTexyBox.Text, out SS);
            if (SS > 100)
            {
                SS = 100;
                SaturationBox.MyTexyBox.Text = "100";
            }

            s = (double)SS / 100;
            
            ColorExtensions.HlsToRgb(h, l, s, out Red, out Green, out Blue);
            Color SelectedColor = Color.FromArgb(255, (byte)Red, (byte)Green, (byte)Blue);
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            if (!userinput)
                HexColor.Text = SelectedColor.ToString().Length == 9 ? SelectedColor.ToString().Replace("#FF", "") : SelectedColor.ToString();
            GS1.Color = SelectedColor;
            RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();

            this.SelectedColor = new SolidColorBrush(SelectedColor);
            PreviewColor.Fill = this.SelectedColor;
            PreviewColor_ToSelect.Fill = this.SelectedColor;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ends the hover state when the pointer leaves the sample area, even if the button was
        /// never released.
        /// </summary>
        private void RecColorPreview_MouseLeave(object sender, MouseEventArgs e)
        {
            Moving = false;
        }

        /// <summary>
        /// Builds an opaque colour from the three RGB boxes and stores it in every field, including
        /// scolor as "#FFRRGGBB".
        /// </summary>
        private void RGBTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Moving) return;
            if (HSL) return;
            int Red;
            // Padding makes empty text "000", so a cleared box reads as 0 instead of failing. "7"
            // becomes "007", which is 7, and text that does not parse also gives 0.
            int.TryParse(RedBox.MyTexyBox.Text.PadLeft(3, '0'), out Red);
            int Green;
            int.TryParse(GreenBox.MyTexyBox.Text.PadLeft(3, '0'), out Green);
            int Blue;
            int.TryParse(BlueBox.MyTexyBox.Text.PadLeft(3, '0'), out Blue);
            // Each channel is capped at 255 before the byte cast, so "300" becomes 255 and the box
            // is rewritten to "255" below.
            if (Red > 255)
                Red = 255;
            if (Green > 255)
                Green = 255;
            if (Blue > 255)
                Blue = 255;
            Color SelectedColor = Color.FromArgb(255, (byte)Red, (byte)Green, (byte)Blue);
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);

            if (!userinput)
                HexColor.Text = SelectedColor.ToString().Length == 9 ? SelectedColor.ToString().Replace("#FF", "") : SelectedColor.ToString();
            GS1.Color = SelectedColor;
            RedBox.MyTexyBox.Text = SelectedColor2.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor2.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();
            this.SelectedColor = new SolidColorBrush(SelectedColor);
            scolor = SelectedColor.ToString();
            PreviewColor.Fill = this.SelectedColor;
            PreviewColor_ToSelect.Fill = this.SelectedColor;
        }

        /// <summary>
        /// Applies hex text only while the user is typing in the box. It fills the RGB and HSL
        /// boxes, both previews, SelectedColor and scolor. Text that ColorConverter rejects is
        /// ignored, and the previous colour stays.
        /// </summary>
        private void HexColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (HexColor.IsFocused)
            {
                userinput = true;
                try
                {
                    // Fewer than six characters is treated as unfinished input, so "33669" waits
                    // for one more digit.
                    if (HexColor.Text.Length < 6) { userinput = false; return; }
                    // Six digits give an opaque colour; "336699" becomes R=51, G=102, B=153. Eight
                    // digits are read with a leading alpha byte.
                    Color Chosen = (Color)ColorConverter.ConvertFromString("#" + HexColor.Text);
                    RedBox.MyTexyBox.Text = Chosen.R.ToString();
                    GreenBox.MyTexyBox.Text = Chosen.G.ToString();
                    BlueBox.MyTexyBox.Text = Chosen.B.ToString();
                    System.Drawing.Color SelectedColor = System.Drawing.Color.FromArgb(Chosen.A, Chosen.R, Chosen.G, Chosen.B);

                    HueBox.MyTexyBox.Text = Math.Round(SelectedColor.GetHue(), 0).ToString();
                    LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor.GetBrightness(), 2) * 100).ToString();                    
                    SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor.GetSaturation(), 2) * 100).ToString();
                    PreviewColor.Fill = new SolidColorBrush(Chosen);
                    PreviewColor_ToSelect.Fill = PreviewColor.Fill;
                    this.SelectedColor = PreviewColor.Fill;
                    scolor = Chosen.ToString();
                }
                catch (Exception)
                {
                }
                userinput = false;
            }
        }

        private void ButtonTransparentColor_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void ButtonTransparentColor_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void ButtonSystemColor_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void ButtonSystemColor_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Accepts the system control colour. The result is passed back only through HexColor.Text,
        /// in the "#AARRGGBB" form.
        /// </summary>
        private void ButtonSystemColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
            HexColor.Text = SystemColors.ControlColor.ToString();
            Close();
        }

        /// <summary>
        /// Accepts fully transparent white: alpha 00 with FF for red, green and blue.
        /// </summary>
        private void ButtonTransparentColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
            HexColor.Text = "#00FFFFFF";
            Close();
        }

        private void StackPanel_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Resets the panel background to none when the pointer leaves it.
        /// </summary>
        private void StackPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            ((StackPanel)sender).Background = null;
        }

        /// <summary>
        /// Commits the fill of the first Rectangle found among the clicked panel's direct visual
        /// children. It does nothing if there is none, and otherwise follows the same steps as a
        /// recent-swatch click.
        /// </summary>
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle sr = null;
            for (int i = 0; i <VisualTreeHelper.GetChildrenCount((DependencyObject)sender); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild((DependencyObject)sender, i);
                if (child !=null && child is Rectangle)
                {
                    sr = (Rectangle)child;
                    break;
                }
            }
            if (sr==null) return;
            Moving = true;
            this.SelectedColor = sr.Fill;
            scolor = this.SelectedColor.ToString();
            HexColor.Text = this.SelectedColor.ToString().Length == 9 ? this.SelectedColor.ToString().Replace("#FF", "") : this.SelectedColor.ToString();
            Color SelectedColor = (Color)ColorConverter.ConvertFromString(this.SelectedColor.ToString());
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            GS1.Color = SelectedColor;
            RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();
            HueBox.MyTexyBox.Text = Math.Round(SelectedColor2.GetHue(), 0).ToString();
            SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetSaturation(), 2) * 100).ToString();
            LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetBrightness(), 2) * 100).ToString();

            PreviewColor.Fill = new SolidColorBrush(SelectedColor);
            PreviewColor_ToSelect.Fill = new SolidColorBrush(SelectedColor);
            Moving = false;
        }

        /// <summary>
        /// Shows the HLS values that ColorExtensions.RgbToHls returns for the fixed RGB
        /// (255,255,51) in a message box.
        /// </summary>
        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            double h, l, s;
            ColorExtensions.RgbToHls(255, 255, 51, out h, out l, out s);
            MessageBox.Show(h.ToString() + "," + l.ToString() + "," + s.ToString());
        }
        /// <summary>
        /// Accepts the hex box as the result. It stores SelectedColor, records the colour in the
        /// recent queue and closes with DialogResult true. If parsing fails, it closes with
        /// DialogResult false instead.
        /// </summary>
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            // Short text is zero-padded on the left, so "abc" becomes "000abc" and parses as R=0,
            // G=10, B=188.
            if (HexColor.Text.Length < 6) HexColor.Text = HexColor.Text.PadLeft(6, '0');
            HexColor.Text = HexColor.Text.Replace("#", "");
            try
            {
                Color Chosen = (Color)ColorConverter.ConvertFromString("#" + HexColor.Text);
                this.SelectedColor = new SolidColorBrush(Chosen);
                    System.Drawing.Color SelectedColor = System.Drawing.Color.FromArgb(Chosen.A, Chosen.R, Chosen.G, Chosen.B);

                    // Recorded in the "#AARRGGBB" form that Color.ToString returns.
                    AddColorToRecent(Chosen.ToString());
                DialogResult = true;
                this.Close();
              
            }
            catch (Exception)
            {

                DialogResult = false;
                this.Close();
            }
        }

        /// <summary>
        /// Left-pads the hex text with zeros to six characters on text input, so "ab" becomes
        /// "0000ab".
        /// </summary>
        private void HexColor_TextInput(object sender, TextCompositionEventArgs e)
        {
            HexColor.Text = HexColor.Text.PadLeft(6, '0');
        }

        /// <summary>
        /// Builds a context menu with one entry per public static property of Brushes. Each entry
        /// shows a 20x20 swatch followed by the brush name, and the menu opens at once.
        /// </summary>
        private void ButtonWebColors_Click(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = new ContextMenu();
           
            Type type = typeof(System.Windows.Media.Brushes);
            PropertyInfo[] propertyInfoList = type.GetProperties(BindingFlags.Static | BindingFlags.Public);
            foreach (PropertyInfo info in propertyInfoList)
            {
                // The cast relies on every public static Brushes property returning a
                // SolidColorBrush.
                SolidColorBrush cb = (SolidColorBrush)info.GetValue(null, null);

                Rectangle rec = new Rectangle() { Name = "RectColor", Width = 20, Height = 20, Fill = cb };
                TextBlock text = new TextBlock() { Text = info.Name, Margin = new Thickness(14, 0, 0, 0) };
                StackPanel sp = new StackPanel() { Height = 20, Orientation = Orientation.Horizontal };
                // The swatch must stay the panel's first child, because Menuitem_Click reads
                // Children[0] as the Rectangle.
                sp.Children.Add(rec);
                sp.Children.Add(text);


                MenuItem mItem = new MenuItem() { Header = sp,Margin=new Thickness(-34,0,0,0) };
                mItem.Click += Menuitem_Click;
                menu.Items.Add(mItem);
            }
            menu.IsOpen = true;
        }

        /// <summary>
        /// Commits the colour of the chosen menu entry by reading the Rectangle at Children[0] of
        /// its header panel. It then follows the same steps as a recent-swatch click, with Moving
        /// set around the box rewrites.
        /// </summary>
        private void Menuitem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = new MenuItem();
            mi=((MenuItem)sender);
            StackPanel sp = new StackPanel();
            sp=((StackPanel)mi.Header);
            Rectangle sr = new Rectangle();
            sr = (Rectangle)sp.Children[0];
            Moving = true;
            this.SelectedColor = sr.Fill;
            scolor = this.SelectedColor.ToString();
            HexColor.Text = this.SelectedColor.ToString().Length == 9 ? this.SelectedColor.ToString().Replace("#FF", "") : this.SelectedColor.ToString();
            Color SelectedColor = (Color)ColorConverter.ConvertFromString(this.SelectedColor.ToString());
            System.Drawing.Color SelectedColor2 = System.Drawing.Color.FromArgb(SelectedColor.A, SelectedColor.R, SelectedColor.G, SelectedColor.B);
            GS1.Color = SelectedColor;
            RedBox.MyTexyBox.Text = SelectedColor.R.ToString();
            GreenBox.MyTexyBox.Text = SelectedColor.G.ToString();
            BlueBox.MyTexyBox.Text = SelectedColor.B.ToString();
            HueBox.MyTexyBox.Text = Math.Round(SelectedColor2.GetHue(), 0).ToString();
            SaturationBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetSaturation(), 2) * 100).ToString();
            LightnessBox.MyTexyBox.Text = (Math.Round(SelectedColor2.GetBrightness(), 2) * 100).ToString();

            PreviewColor.Fill = new SolidColorBrush(SelectedColor);
            PreviewColor_ToSelect.Fill = new SolidColorBrush(SelectedColor);
            Moving = false;
        }
    }
}
