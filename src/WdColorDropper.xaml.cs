/*
 * A screen color picker window that follows the mouse, samples the pixel under the cursor, shows
 * it as a swatch plus hex text, and finishes on Ctrl+C, Escape or a click outside. Once loaded, a
 * timer's Elapsed handler posts cm to the UI dispatcher on each tick. Each cm call moves the
 * window, copies one screen pixel and checks the exit conditions. Every exit disposes the timer,
 * and its Disposed handler closes the window.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Beldevex.Designer.MediaExplorer {
    /// <summary>
    /// WdColorDropper.xaml 的交互逻辑
    /// </summary>
    public partial class WdColorDropper:Window {

        [DllImport("gdi32", SetLastError = true)]
        public static extern uint GetPixel(IntPtr hDC, int XPos, int YPos);

        /// <summary>
        /// Fills pt with the cursor position in screen coordinates, in device pixels rather than
        /// WPF units.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(out POINT pt);
         

        private System.Timers.Timer timer;
        /// <summary>
        /// One-pixel capture buffer; cm disposes the previous bitmap before creating the next one.
        /// </summary>
        private Bitmap bmp;
        /// <summary>
        /// Set by the outside-click handler and read and cleared by the next cm tick, so the click
        /// is acted on up to one tick later.
        /// </summary>
        private bool captureClicOutside = false;
         
        public WdColorDropper() {
            InitializeComponent();
            this.Loaded += WdColorDropper_Loaded;
            this.KeyDown += WdColorDropper_KeyDown;
        }

        private void WdColorDropper_Loaded(object sender, RoutedEventArgs e) {
            // SubTree capture keeps mouse input routed to this window, so a press elsewhere raises
            // PreviewMouseDownOutsideCapturedElementEvent.
            Mouse.Capture(this, CaptureMode.SubTree);
            // Passing true for handledEventsToo runs the handler even if another element already
            // marked the event handled.
            this.AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(HandleClickOutsideOfControl), true);

            timer = new System.Timers.Timer();
            // Every exit path calls Dispose, so this handler is where the window actually closes.
            timer.Disposed += (a, b) => {
                this.Close();
            };
            timer.Elapsed += (a, b) => {
                // Elapsed fires off the UI thread, so cm is marshalled to the dispatcher;
                // ApplicationIdle lets queued ticks yield to input and rendering.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle , new Action(cm));
            };
            timer.Interval = 1;
            timer.Start();
        }

        private void WdColorDropper_KeyDown(object sender, KeyEventArgs e) {
            // Ctrl+C accepts the sampled color; Escape below only stops the timer, leaving
            // DialogResult unset here.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && e.Key==Key.C) {
                this.DialogResult = true;
                timer.Stop();
                timer.Dispose();
            }
            if (e.Key == Key.Escape) {
                timer.Stop();
                timer.Dispose();
            }
        }

        private void Window_Activated(object sender, EventArgs e) {

        }

        private void Window_Deactivated(object sender, EventArgs e) {
            // Reclaims top position and focus so key presses keep arriving at this window.
            this.Topmost = true;
            this.Activate();
        }

        private void AddHandler() {
            this.AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(HandleClickOutsideOfControl), true);
        }

        private void HandleMouseMove(object sender, MouseEventArgs e) {
            
        }

        private void HandleClickOutsideOfControl(object sender , MouseButtonEventArgs e) {
            captureClicOutside = true;
        }

        /// <summary>
        /// Copies the single screen pixel at (x, y) into bmp and returns its color.
        /// </summary>
        private Color GetColorAt(int x , int y) {
            bmp = new Bitmap(1 , 1);
            System.Drawing.Rectangle cursor_bounds = new System.Drawing.Rectangle(x , y , 1 , 1);

            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp)) {
                g.CopyFromScreen(cursor_bounds.Location , System.Drawing.Point.Empty , cursor_bounds.Size);
            }

            return bmp.GetPixel(0 , 0);
        }

        public bool Flag {
            get;set;
        }

        public string WindowsSelec {
            get;set;
        }

        public int RgbColor {
            get;set;
        }
        public double DpiX {
            get;set;
        }
        public double DpiY {
            get;set;
        }
        /// <summary>
        /// One picker tick: track the cursor, sample, display, then test the three exit conditions.
        /// </summary>
        private void cm() {//计算颜色
            // Any exception inside a tick is swallowed, so the next tick still runs.
            try {
                PresentationSource presentationSource = PresentationSource.FromVisual(this);
                if (presentationSource==null) return;

                POINT point;
                GetCursorPos(out point);
                // Converts device pixels to WPF units; at 150% scaling M11 is 1.5, so X 300
                // becomes 200.
                double x = point.X / presentationSource.CompositionTarget.TransformToDevice.M11;
                double y = point.Y / presentationSource.CompositionTarget.TransformToDevice.M22;
                var x1 = (int)(x + 2);
                // Places the window just above the cursor: with Height 50 and y 300, Top is 252.
                var y1 = (int)(y - Height + 2); 
                this.Left = x1;
                this.Top = y1;

                bmp?.Dispose();
                bmp = new Bitmap(1 , 1);
                // Uses the raw cursor point because CopyFromScreen takes the same screen
                // coordinates GetCursorPos returns.
                System.Drawing.Rectangle cursor_bounds = new System.Drawing.Rectangle(point.X , point.Y , 1 , 1);
                System.Drawing.Color clr;
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp)) {
                    g.CopyFromScreen(cursor_bounds.Location , System.Drawing.Point.Empty , cursor_bounds.Size);
                }
                clr = bmp.GetPixel(0 , 0);


                PreviewColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(clr.A , clr.R , clr.G , clr.B));
                // The brush prints as #AARRGGBB, so an opaque #FF1A2B3C shows as 1A2B3C.
                label.Content = this.PreviewColor.Fill.ToString().Replace("#FF" , "");

                this.Topmost = true;
                if (captureClicOutside) {
                    this.RemoveHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent , new MouseButtonEventHandler(HandleClickOutsideOfControl));
                    captureClicOutside = false;
                    this.DialogResult = true;
                    timer.Stop();
                    timer.Dispose();
                    return;
                }

                // Keyboard state is also polled here, catching Ctrl+C and Escape on a tick even
                // without a KeyDown.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.C)) {
                    this.DialogResult = true;
                    timer.Stop();
                    timer.Dispose();
                    return;
                }
                if (Keyboard.IsKeyDown(Key.Escape)) {
                    this.DialogResult = false;
                    timer.Stop();
                    timer.Dispose();
                    return;
                }
            } catch (Exception) { }
        }
    }

    /// <summary>
    /// Sequential layout matches the Win32 POINT of two ints that GetCursorPos writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT {
        public int X;
        public int Y;
        public POINT(int x , int y) {
            this.X = x;
            this.Y = y;
        }
    }
}
