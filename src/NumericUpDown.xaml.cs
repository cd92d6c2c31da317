/*
 * Keeps one double value in step across a dependency property, the range control myUpDown and the
 * text box MyTexyBox. A change to MyValue goes to myUpDown through the property callback, and a
 * change in myUpDown writes back to MyValue and to the text. Typed text is parsed into MyValue,
 * which moves myUpDown again. Range and step settings reach myUpDown only once, when the control
 * loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Interaction logic for NumericUpDown.xaml
    /// </summary>
    public partial class NumericUpDown : UserControl
    {
        #region UpdateSource;
        // Using a DependencyProperty as the backing store for MyValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MyValueProperty =
            DependencyProperty.Register("MyValue", typeof(Double), typeof(NumericUpDown),
                new System.Windows.FrameworkPropertyMetadata(Double.NaN,
                    System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new System.Windows.PropertyChangedCallback(MyValueChanged)));

        /// <summary>
        /// Setting myUpDown.Value raises its ValueChanged, which sets MyValue again. The loop stops
        /// there because an equal value raises no further property change, and a value outside
        /// myUpDown's range comes back clamped.
        /// </summary>
        private static void MyValueChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown n = (NumericUpDown)d;
            n.myUpDown.Value = n.MyValue;
        }
        #endregion UpdateSource

        #region Properties

        public double MyValue
        {
            get { return (Double)GetValue(MyValueProperty); }
            set { SetValue(MyValueProperty, value); }
        }

        /// <summary>
        /// These four are plain properties read only in NumericUpDown_Loaded, so changing them
        /// after loading does not reach myUpDown.
        /// </summary>
        public Double MyMaximun { get; set; }

        public Double MyMinimum { get; set; }

        public Double MyBigStep { get; set; }

        public Double MySmalllStep { get; set; }

        /// <summary>
        /// Writing this text raises TextChanged, so the new text is also parsed into MyValue.
        /// </summary>
        public String MyTextBox
        {
            get { return this.MyTexyBox.Text; }
            set { MyTexyBox.Text = value; }
        }
        #endregion Properties

        #region costructor
        public NumericUpDown()
        {
            InitializeComponent();
            // The range and steps are applied on Loaded, after values set in markup have been
            // assigned to the properties.
            this.Loaded += new RoutedEventHandler(NumericUpDown_Loaded);
        }
        #endregion costructor

        #region Methods
        private void NumericUpDown_Loaded(object sender, RoutedEventArgs e)
        {
            myUpDown.Maximum = MyMaximun;
            myUpDown.Minimum = MyMinimum;
            myUpDown.SmallChange = MySmalllStep;
            myUpDown.LargeChange = MyBigStep;
            // MyValue defaults to NaN, which the scroll bar rejects, so an unbound control leaves
            // the scroll bar where it is and shows that NaN as its text.
            if (!Double.IsNaN(MyValue)) myUpDown.Value = MyValue;
            MyTexyBox.Text = MyValue.ToString();
        }
        #endregion Methods

        #region Events
        /// <summary>
        /// Handlers are attached to the inner text box, so they receive its TextChanged events with
        /// that box as sender.
        /// </summary>
        public event System.Windows.Controls.TextChangedEventHandler MyTextBoxChanges
        {
            add { MyTexyBox.TextChanged += value; }
            remove { MyTexyBox.TextChanged -= value; }
        }

        private void myUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.MyValue = e.NewValue;
            this.MyTexyBox.Text = e.NewValue.ToString();
        }

        private void MyTexyBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Double myVal;
            // A failed parse leaves myVal at 0, so text such as "abc" or an empty box sets MyValue
            // to 0 and moves myUpDown to 0 within its range.
            Double.TryParse(MyTexyBox.Text.ToString(), out myVal);
            this.MyValue = myVal;
        }
        #endregion Events
    }
}
