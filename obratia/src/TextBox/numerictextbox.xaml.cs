/*
 * A WPF numeric input that wraps an inner text box. Keystrokes are filtered to digits, one sign
 * and the Hungarian decimal comma. On focus loss the text is parsed, clamped to MinValue..MaxValue
 * and written back both as reformatted text and as Value. Setting Value or Mask from code or a
 * binding reformats the text through Formatted, which applies Mask in the hu-HU culture. So Value
 * changes when focus leaves the box, not while the user types.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;

namespace TextBox
{
    public partial class NumericTextBox : System.Windows.Controls.UserControl
    {

        public static readonly DependencyProperty ValueProperty;
        public static readonly DependencyProperty MaxValueProperty;
        public static readonly DependencyProperty MinValueProperty;
        public static readonly DependencyProperty MaskProperty;
        /// <summary>
        /// Registered under the name "ValueChanged" with bubble routing, and the ValueChanging CLR
        /// event adds and removes its handlers.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent;
        public event RoutedEventHandler ValueChanging
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
        /// <summary>
        /// Raises ValueChangedEvent from this control, so handlers attached through ValueChanging
        /// and parents further up the tree receive it.
        /// </summary>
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
        /// <summary>
        /// Value defaults to 0 and the limits default to the full double range, so no clamping
        /// happens unless a screen sets them.
        /// </summary>
        static NumericTextBox()
        {
            ValueProperty = DependencyProperty.Register("Value",
                                                        typeof(double),
                                                        typeof(NumericTextBox),
                                                        new PropertyMetadata(Convert.ToDouble(0),
                                                                             new PropertyChangedCallback(ValueChanged)));

            MaxValueProperty = DependencyProperty.Register(
                           "MaxValue", typeof(double), typeof(NumericTextBox), new PropertyMetadata(double.MaxValue));

            MinValueProperty = DependencyProperty.Register(
                           "MinValue", typeof(double), typeof(NumericTextBox), new PropertyMetadata(double.MinValue));

            MaskProperty = DependencyProperty.Register(
                           "Mask", typeof(string), typeof(NumericTextBox), new PropertyMetadata("0.0"       ,new PropertyChangedCallback(MaskChanged)));
            ValueChangedEvent = EventManager.RegisterRoutedEvent(
                   "ValueChanged",
                   RoutingStrategy.Bubble,
                   typeof(RoutedEventHandler),
                   typeof(NumericTextBox));
        }
        /// <summary>
        /// The text is reformatted on every Value change, including changes from bindings. With the
        /// default mask "0.0", a Value of 3.456 shows as "3,5".
        /// </summary>
        private static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            double Value    = (double)e.NewValue;
            NumericTextBox ntb = sender as NumericTextBox;
            ntb._textbox.Text = ntb.Formatted(Value, ntb.Mask);
        }

        /// <summary>
        /// Enforced only in _textbox_LostFocus, so a Value set from code or a binding is not
        /// clamped.
        /// </summary>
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

        private static void MaskChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            string Value                = (string)e.NewValue;
            NumericTextBox ntb      = sender as NumericTextBox;
            ntb._textbox.Text           = ntb.Formatted(ntb.Value, Value);
        }

        /// <summary>
        /// Whether the text is shaped through Mask; when off the plain number is shown.
        /// </summary>
        public bool IsFormattingOn { get; set; } = true;

        /// <summary>
        /// Mask is placed inside a custom format string, so "0.00" turns 1.5 into "1,50" under
        /// hu-HU. With formatting off, the number is shown as the culture's default text.
        /// </summary>
        private string Formatted(double value, string mask)
        {
            return IsFormattingOn ? String.Format(CultureInfo.GetCultureInfo("hu-HU"), "{0:" + mask + "}", value) : value.ToString(CultureInfo.GetCultureInfo("hu-HU"));
        }

        private int decPlaces;
        /// <summary>
        /// Number of decimals shown: it sets the Mask, e.g. 2 gives "0.00" and 0 gives "0".
        /// </summary>
        public int DecPlaces
        {
            get { return decPlaces; }
            set
            {
                decPlaces = value;
                // A negative count also gives "0", so the value is shown with no decimals.
                Mask = value > 0 ? "0." + new string('0', value) : "0";
            }
        }

        /// <summary>
        /// Kind and format names the screens set ("Decimal", "DefaultPlus00"); they are kept
        /// only: Value is a double and the text follows Mask.
        /// </summary>
        public string ValueType { get; set; }
        public string Format { get; set; }

        public TextAlignment TextAlignment
        {
            get { return _textbox.TextAlignment; }
            set { _textbox.TextAlignment = value; }
        }

        private Brush underlineBrush;
        /// <summary>
        /// Brush of a line drawn under the text; null leaves the box's own border.
        /// </summary>
        public Brush UnderlineBrush
        {
            get { return underlineBrush; }
            set
            {
                underlineBrush = value;
                if (value != null)
                {
                    _textbox.BorderThickness = new Thickness(0, 0, 0, 1);
                    _textbox.BorderBrush = value;
                }
            }
        }

        public NumericTextBox()
        {
            InitializeComponent();

            _textbox.PreviewTextInput   += _textbox_PreviewTextInput;
            _textbox.PreviewKeyDown     += _textbox_PreviewKeyDown;
            _textbox.GotFocus           += _textbox_GotFocus;
            _textbox.LostFocus          += _textbox_LostFocus;

            // Runs once before TextChanged is hooked, and the handler ignores its arguments. The
            // empty inner text fails to parse, so Value becomes 0 and the text shows "0,0" under
            // the default mask.
            _textbox_LostFocus(_textbox, null);

            _textbox.TextChanged        += _textbox_TextChanged;
        }

        /// <summary>
        /// Does nothing, so typed text is not turned into Value until focus is lost.
        /// </summary>
        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        #region Text events
        /// <summary>
        /// Selecting the whole text lets the first keystroke replace it, and IsNumericInput relies
        /// on that full selection to accept a leading '+'.
        /// </summary>
        private void _textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            _textbox.Select(0, _textbox.Text.Length);
            _textbox.SelectAll();
            _textbox.Focus();
        }

        private void _textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            double value = 0;
            // Parses in hu-HU, so "2,5" is 2.5, and text that fails to parse, including empty
            // text, becomes 0.
            if (Double.TryParse(_textbox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("hu-HU"), out value)) 
            {
                // Values above MaxValue become MaxValue and values below MinValue become MinValue.
                // For example, with MaxValue 100 the input "150" becomes 100 and shows as "100,0"
                // under the default mask.
                if (value > this.MaxValue) 
                    { value = this.MaxValue; }

                else if (value < this.MinValue) 
                    { value = this.MinValue; }
            }
            else { value = 0; }

            // The text is written before Value because setting an unchanged Value fires no
            // ValueChanged callback, and the raw input would otherwise stay in the box. Value
            // keeps the parsed number rather than the rounded display: "1,26" under "0.0" shows
            // "1,3" while Value stays 1.26.
            _textbox.Text   = Formatted(value, Mask);
            this.Value      = value;
        }

        /// <summary>
        /// Marking the event handled drops the whole composition, so an input of several characters
        /// with one bad character is refused entirely.
        /// </summary>
        private void _textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!IsNumericInput(e.Text))
            {
                e.Handled   = true;
            }
        }
        private bool IsNumericInput(string text)
        {
            bool isValid    = true;
            // The separator accepted while typing is the Hungarian one, the culture that the text
            // is formatted in and parsed with on focus loss, whatever the thread culture.
            CultureInfo ci  = new CultureInfo("hu-HU");

            string decimalSeparator = ci.NumberFormat.CurrencyDecimalSeparator;
            if (decimalSeparator == string.Empty) decimalSeparator = ",";
            // Every character must be a digit, the first character of the separator, '+' or '-'.
            // For example, "1a" fails on 'a'.
            foreach (char ch in text)
            {
                isValid &= (char.IsDigit(ch)
                            || ch == decimalSeparator[0]
                            || ch == '+')
                           || ch == '-';
            }
            // A '+' is refused when one is already present. In non-empty text it is accepted only
            // when the whole text is selected, so it replaces the text instead of landing in the
            // middle of a number.
            if (text == "+")
            {
                isValid &= _textbox.Text.IndexOf('+') == -1;
                if (_textbox.Text != string.Empty && _textbox.Text.IndexOf('+') == -1) 
                        isValid &= _textbox.SelectedText == _textbox.Text;
            }
            // Only one sign may appear: a '-' is refused when either sign is already in the text,
            // and the third check below refuses a '+' after a '-'.
            if (text == "-")                isValid &= _textbox.Text.IndexOf('-') == -1;
            if (text == "-")                isValid &= _textbox.Text.IndexOf('+') == -1;
            if (text == "+")                isValid &= _textbox.Text.IndexOf('-') == -1;
            // Applies only when the input is exactly the separator, and it refuses a second one by
            // looking for a literal comma, which is the hu-HU separator.
            if (text == decimalSeparator)   isValid &= _textbox.Text.IndexOf(',') == -1;

            return isValid;
        }

        /// <summary>
        /// Reads the key without setting Handled, so every key, including Backspace and Delete,
        /// reaches the inner box unchanged.
        /// </summary>
        private void _textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
        }
        #endregion
    }
}
