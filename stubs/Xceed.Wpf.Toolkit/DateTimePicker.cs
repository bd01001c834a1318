// Stand-in for Xceed.Wpf.Toolkit.DateTimePicker (Extended WPF Toolkit, not served): the WPF
// DatePicker with the members the CRM windows call; it picks a date, the time part is not edited.
using System;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public enum DateTimeFormat
    {
        Custom
    }

    public class DateTimePicker : DatePicker
    {
        /// <summary>The chosen date (SelectedDate); null when the box is empty.</summary>
        public DateTime? Value
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }

        /// <summary>Kept for the callers; the picker shows the culture's short date.</summary>
        public DateTime? DefaultValue { get; set; }
        public DateTimeFormat Format { get; set; }
        public string FormatString { get; set; }
    }
}
