using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// Logica di interazione per UC_TBoxUpDown.xaml
    /// </summary>
    public partial class UC_TBoxUpDown : UserControl
    {
        /// <summary>
        /// int My Value Property 
        /// </summary>
        public static readonly DependencyProperty MyValueProperty =
    DependencyProperty.Register(name: "MyValue",
        propertyType: typeof(int),
        ownerType: typeof(UC_TBoxUpDown),
        typeMetadata: new PropertyMetadata(0));

        /// <summary>
        /// MyValue CLR wrapper
        /// </summary>
        public int MyValue
        {
            // Values come from the scroll bar or the text box through the two-way bindings set up
            // in the constructor.
            get { return (int)GetValue(MyValueProperty); }
            set { SetValue(MyValueProperty, value); }
        }

        /// <summary>
        /// MyHeader CLR wrapper
        /// </summary>
        public string MyHeader { get; set; }

        private string myContent;

        /// <summary>
        /// MyContent CLR wrapper
        /// </summary>
        public string MyContent
        {
            // Derived on every read from MyValue, so it always shows the current number, for
            // example 42 gives "42".
            get => MyValue.ToString();
        }

        /// <summary>
        /// MyMaximum CLR wrapper
        /// </summary>
        public double MyMaximum { get; set; }


        /// <summary>
        /// MyMinimum CLR wrapper
        /// </summary>
        public double MyMinimum { get; set; }


        /// <summary>
        /// MyLargeStep CLR wrapper
        /// </summary>
        public double MyLargeStep { get; set; }


        /// <summary>
        /// MySmallStep CLR wrapper
        /// </summary>
        public double MySmallStep { get; set; }

        /// <summary>
        /// MyTextBoxChanges CLR event wrapper
        /// </summary>
        public event TextChangedEventHandler MyTextBoxChanges
        {
            // Subscribers attach straight to the inner TextBox, so they fire on every keystroke,
            // including text that is not a valid number.
            add { MyTexyBox.TextChanged += value; }
            remove { MyTexyBox.TextChanged -= value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UC_TBoxUpDown" /> class.
        /// </summary>
        public UC_TBoxUpDown()
        {
            InitializeComponent();

            Loaded += UC_TBoxUpDown_Loaded;

            // The scroll bar and the text box are both bound two-way to MyValue, so moving either
            // one updates the other through MyValue. The scroll bar's double Value is converted to
            // the int MyValue.
            _ = BindingOperations.SetBinding(myUpDown, RangeBase.ValueProperty, new Binding("MyValue")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            // Text is converted to int when the binding writes it back. Text that does not parse
            // leaves MyValue unchanged.
            _ = BindingOperations.SetBinding(MyTexyBox, TextBox.TextProperty, new Binding("MyValue")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            // The range and step properties are plain CLR properties with no change notification.
            // Markup sets them after these bindings have read them, so Loaded reads them again; a
            // change made after Loaded does not reach the scroll bar.
            _ = BindingOperations.SetBinding(myUpDown, RangeBase.MaximumProperty, new Binding("MyMaximum")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            _ = BindingOperations.SetBinding(myUpDown, RangeBase.MinimumProperty, new Binding("MyMinimum")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            _ = BindingOperations.SetBinding(myUpDown, RangeBase.SmallChangeProperty, new Binding("MySmallStep")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            _ = BindingOperations.SetBinding(myUpDown, RangeBase.LargeChangeProperty, new Binding("MyLargeStep")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

        }

        private void UC_TBoxUpDown_Loaded(object sender, RoutedEventArgs e)
        {
            // The header is copied only once, on Loaded. Setting MyHeader later does not update
            // the label.
            MyLabel.Content = MyHeader;
            foreach (DependencyProperty range in new[] { RangeBase.MaximumProperty, RangeBase.MinimumProperty, RangeBase.SmallChangeProperty, RangeBase.LargeChangeProperty })
                BindingOperations.GetBindingExpression(myUpDown, range).UpdateTarget();
            MyTexyBox.Text = MyValue.ToString();
        }

        private void MyTexyBox_TextChanged(object sender, TextChangedEventArgs e)
        {
           
        }

        private void myUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4.
            MyValue = System.Convert.ToInt32(e.NewValue);
        }
    }
}
