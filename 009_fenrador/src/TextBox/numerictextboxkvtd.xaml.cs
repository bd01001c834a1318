using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;

namespace TextBox
{
    public partial class NumericTextBoxKvtd : System.Windows.Controls.UserControl
    {

        public static readonly DependencyProperty ValueProperty;
        public static readonly DependencyProperty MaxValueProperty;
        public static readonly DependencyProperty MinValueProperty;
        public static readonly DependencyProperty MaskProperty;
        public static readonly RoutedEvent ValueChangedEvent;
        /// <summary>
        /// Handlers added here are keyed to the routed event registered as "ValueChanged"; the CLR
        /// name differs from the registered name.
        /// </summary>
        public event RoutedEventHandler ValueChanging
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
        private void _textbox_ValueChanging()
        {
            RoutedEventArgs arg = new RoutedEventArgs(ValueChangedEvent);
            RaiseEvent(arg);
        }
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        static NumericTextBoxKvtd()
        {
            ValueProperty = DependencyProperty.Register("Value",
                                                        typeof(double),
                                                        typeof(NumericTextBoxKvtd),
                                                        new PropertyMetadata(Convert.ToDouble(0),
                                                                             new PropertyChangedCallback(ValueChanged)));

            MaxValueProperty = DependencyProperty.Register(
                           "MaxValue", typeof(double), typeof(NumericTextBoxKvtd), new PropertyMetadata(double.MaxValue));

            MinValueProperty = DependencyProperty.Register(
                           "MinValue", typeof(double), typeof(NumericTextBoxKvtd), new PropertyMetadata(double.MinValue));

            MaskProperty = DependencyProperty.Register(
                           "Mask", typeof(string), typeof(NumericTextBoxKvtd), new PropertyMetadata("0.0"       ,new PropertyChangedCallback(MaskChanged)));
            ValueChangedEvent = EventManager.RegisterRoutedEvent(
                   "ValueChanged",
                   RoutingStrategy.Bubble,
                   typeof(RoutedEventHandler),
                   typeof(NumericTextBoxKvtd));
        }
        /// <summary>
        /// The text is reformatted on every Value change, including changes from bindings. With the
        /// default mask "0.0", a Value of 3.456 shows as "3.5".
        /// </summary>
        private static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            double Value    = (double)e.NewValue;
            NumericTextBoxKvtd ntb = sender as NumericTextBoxKvtd;
            ntb._textbox.Text = String.Format("{0:" + ntb.Mask + "}", Value);
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        /// <summary>
        /// The new mask is applied at once to the current Value, so a mask change made later is
        /// reflected in the text.
        /// </summary>
        private static void MaskChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            string Value                = (string)e.NewValue;
            NumericTextBoxKvtd ntb      = sender as NumericTextBoxKvtd;
            ntb._textbox.Text           = String.Format("{0:" + Value + "}", ntb.Value);
        }

        public NumericTextBoxKvtd()
        {
            InitializeComponent();

            _textbox.PreviewTextInput   += _textbox_PreviewTextInput;
            _textbox.PreviewKeyDown     += _textbox_PreviewKeyDown;
            _textbox.GotFocus           += _textbox_GotFocus;
            _textbox.LostFocus          += _textbox_LostFocus;

            // Running the LostFocus logic before any text exists parses the empty text as a
            // failure, so the box starts with 0 formatted through the mask.
            _textbox_LostFocus(_textbox, null);

            // TextChanged is attached only after the initial formatting, so that first assignment
            // to the text does not reach the handler.
            _textbox.TextChanged        += _textbox_TextChanged;
        }

        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        #region Text events
        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            _textbox.Select(0, _textbox.Text.Length);
            _textbox.SelectAll();
            _textbox.Focus();
        }

        /// <summary>
        /// Focus loss is the only point where typed text becomes Value. Unparsable text becomes 0
        /// even when 0 is outside MinValue..MaxValue; only parsed numbers are clamped.
        /// </summary>
        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            double value = 0;
            if (Double.TryParse(_textbox.Text, out value)) 
            {
                if (value > this.MaxValue) 
                    { value = this.MaxValue; }

                else if (value < this.MinValue) 
                    { value = this.MinValue; }
            }
            else { value = 0; }

            // The text is written before Value is set. When the clamped value equals the current
            // Value, no property change fires, yet the text still ends up normalised.
            _textbox.Text   = String.Format(      "{0:"+Mask+"}", value);
            this.Value      = value;
        }

        private void _textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the input handled stops the character from reaching the TextBox, so only
            // characters accepted below can be typed.
            if (!IsNumericInput(e.Text))
            {
                e.Handled   = true;
            }
        }
        private bool IsNumericInput(string text)
        {
            bool isValid    = true;
            // The separator accepted while typing is the Hungarian one, regardless of the thread
            // culture that TryParse uses on focus loss.
            CultureInfo ci  = new CultureInfo("hu-HU");

            string decimalSeparator = ci.NumberFormat.CurrencyDecimalSeparator;
            if (decimalSeparator == string.Empty) decimalSeparator = ",";
            foreach (char ch in text)
            {
                isValid &= (char.IsDigit(ch)
                            || ch == decimalSeparator[0]
                            || ch == '+')
                           || ch == '-';
            }
            // A '+' is accepted only when no '+' is present yet and the box is empty or its whole
            // text is selected, which keeps the sign in front.
            if (text == "+")
            {
                isValid &= _textbox.Text.IndexOf('+') == -1;
                if (_textbox.Text != string.Empty && _textbox.Text.IndexOf('+') == -1) 
                        isValid &= _textbox.SelectedText == _textbox.Text;
            }
            // Only one sign may appear: a '-' is refused when either sign is already in the text,
            // and line 169 refuses a '+' after a '-'.
            if (text == "-")                isValid &= _textbox.Text.IndexOf('-') == -1;
            if (text == "-")                isValid &= _textbox.Text.IndexOf('+') == -1;
            if (text == "+")                isValid &= _textbox.Text.IndexOf('-') == -1;
            // Only one decimal comma is allowed, and the existing text is checked for a literal
            // ','.
            if (text == decimalSeparator)   isValid &= _textbox.Text.IndexOf(',') == -1;

            return isValid;
        }

        private void _textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
        }
        #endregion
    }
}
