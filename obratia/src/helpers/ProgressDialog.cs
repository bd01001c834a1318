/*
 * Runs work on a BackgroundWorker behind a modal WPF window that shows a progress bar, status
 * text, an optional remaining-time estimate and an optional cancel button. Execute wraps a
 * delegate in a new worker, while Start uses a worker the caller built. Both go through Futtat,
 * which hooks the worker's events, starts it and blocks in ShowDialog until RunWorkerCompleted
 * closes the window. The work reports progress through ProgressDialogWorkEventArgs or the static
 * helpers, and must check CancellationPending itself to honour the cancel button.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace obratia.ProgressDialog
{
    public class ProgressDialogSettings
    {
        public bool ShowTimeRemaining { get; set; }
        public bool ShowCancelButton { get; set; }
        public bool IsIndeterminate { get; set; }

        public ProgressDialogSettings(bool showTimeRemaining, bool showCancelButton, bool isIndeterminate)
        {
            ShowTimeRemaining = showTimeRemaining;
            ShowCancelButton = showCancelButton;
            IsIndeterminate = isIndeterminate;
        }
    }

    // What Execute gives back; the callers keep it without reading it.
    public class ProgressDialogResult
    {
    }

    /// <summary>
    /// The work's arguments: Progress and StatusText set by the work show in the dialog.
    /// </summary>
    public class ProgressDialogWorkEventArgs : DoWorkEventArgs
    {
        /// <summary>
        /// Every set of Progress or StatusText reports through this worker, so the worker needs
        /// WorkerReportsProgress on, or ReportProgress throws InvalidOperationException.
        /// </summary>
        private readonly BackgroundWorker worker;
        private int progress;
        private string statusText;

        public ProgressDialogWorkEventArgs(BackgroundWorker worker, object argument) : base(argument)
        {
            this.worker = worker;
        }

        public int Progress
        {
            get { return progress; }
            // Sends the new percentage together with the last status text, so setting one keeps
            // the other on screen.
            set { progress = value; worker.ReportProgress(value, statusText); }
        }

        public string StatusText
        {
            get { return statusText; }
            set { statusText = value; worker.ReportProgress(progress, value); }
        }
    }

    /// <summary>
    /// A modal window that runs a work on a BackgroundWorker and shows its progress.
    /// </summary>
    public class ProgressDialog : Window
    {
        private readonly TextBlock szoveg = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) };
        private readonly ProgressBar sav = new ProgressBar { Height = 20, Margin = new Thickness(10, 0, 10, 0), Minimum = 0, Maximum = 100 };
        private readonly TextBlock hatra = new TextBlock { Margin = new Thickness(10, 4, 10, 0) };
        private readonly Button megsem = new Button { Content = "Mégsem", Width = 80, Margin = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Right };
        private BackgroundWorker worker;
        private DateTime kezdet;
        private ProgressDialogSettings settings;

        public ProgressDialog(ProgressDialogSettings settings)
        {
            // Null settings give an indeterminate bar with neither a time estimate nor a cancel
            // button.
            this.settings = settings ?? new ProgressDialogSettings(false, false, true);
            Width = 400;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel sp = new StackPanel();
            sp.Children.Add(szoveg);
            sp.Children.Add(sav);
            sp.Children.Add(hatra);
            sp.Children.Add(megsem);
            Content = sp;
            sav.IsIndeterminate = this.settings.IsIndeterminate;
            hatra.Visibility = this.settings.ShowTimeRemaining ? Visibility.Visible : Visibility.Collapsed;
            megsem.Visibility = this.settings.ShowCancelButton ? Visibility.Visible : Visibility.Collapsed;
            // Cancel only raises a request, and the work must watch CancellationPending; the
            // button is disabled so a second click does nothing.
            megsem.Click += (s, e) => { if (worker != null && worker.IsBusy) { worker.CancelAsync(); megsem.IsEnabled = false; } };
            // Closing is refused while the worker runs; RunWorkerCompleted fires after IsBusy has
            // turned false, so the Close it calls goes through.
            Closing += (s, e) => { if (worker != null && worker.IsBusy) e.Cancel = true; };
        }

        public static ProgressDialogResult Execute(Window owner, string label, Action<BackgroundWorker, ProgressDialogWorkEventArgs> operation)
        {
            return Execute(owner, label, operation, null);
        }

        public static ProgressDialogResult Execute(Window owner, string label, Action<BackgroundWorker, ProgressDialogWorkEventArgs> operation, ProgressDialogSettings settings)
        {
            BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            // The work gets its own args object, so its Result and Cancel are copied back to the
            // worker's args afterwards.
            bw.DoWork += (s, e) =>
            {
                ProgressDialogWorkEventArgs a = new ProgressDialogWorkEventArgs(bw, e.Argument);
                operation(bw, a);
                e.Result = a.Result;
                e.Cancel = a.Cancel;
            };
            ProgressDialog dlg = new ProgressDialog(settings);
            // label serves as both the text and the window title.
            dlg.Futtat(owner, label, label, bw);
            return new ProgressDialogResult();
        }

        // Shows the dialog while the caller's own worker runs.
        public static void Start(BackgroundWorker bw, string text, string title)
        {
            // Both flags are forced on because the dialog reports progress and offers cancel.
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            new ProgressDialog(new ProgressDialogSettings(false, true, false)).Futtat(Application.Current?.MainWindow, text, title, bw);
        }

        private void Futtat(Window owner, string text, string title, BackgroundWorker bw)
        {
            // Owner is set only when the given window is visible; Application.Current.MainWindow
            // may be null here.
            if (owner != null && owner.IsVisible) Owner = owner;
            Title = title;
            szoveg.Text = text;
            worker = bw;
            kezdet = DateTime.Now;
            // Handlers are hooked before RunWorkerAsync so no event is missed; when the worker is
            // started from the UI thread they run there, inside ShowDialog's message loop.
            bw.ProgressChanged += (s, e) =>
            {
                // The percentage is clamped to 0..100, so a report of 150 shows a full bar.
                sav.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                if (e.UserState is string) szoveg.Text = (string)e.UserState;
                if (settings.ShowTimeRemaining && e.ProgressPercentage > 0)
                {
                    TimeSpan eltelt = DateTime.Now - kezdet;
                    // Remaining time scales the elapsed time by what is left: 20 s at 25% gives
                    // 20*75/25 = 60 s, shown as 00:01:00. A 0% report is skipped to avoid dividing
                    // by zero.
                    TimeSpan marad = TimeSpan.FromTicks(eltelt.Ticks * (100 - e.ProgressPercentage) / e.ProgressPercentage);
                    hatra.Text = "Hátralévő idő: " + marad.ToString(@"hh\:mm\:ss");
                }
            };
            bw.RunWorkerCompleted += (s, e) => Close();
            bw.RunWorkerAsync();
            ShowDialog();
        }

        // Reports progress unless cancel was asked; then marks the work cancelled and gives true.
        public static bool ReportWithCancellationCheck(BackgroundWorker worker, DoWorkEventArgs e, int percentProgress, string message, params object[] arguments)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return true;
            }
            // message is a format string: "{0}/{1}" with 3 and 10 reports 3/10.
            if (worker.WorkerReportsProgress) worker.ReportProgress(percentProgress, string.Format(message, arguments));
            return false;
        }

        public static void WorkerReportsProgressSafely(BackgroundWorker worker)
        {
            // Reports 0% with no text, and only when the worker reports progress.
            if (worker.WorkerReportsProgress) worker.ReportProgress(0);
        }

        public static void WorkerReportsProgressSafely(BackgroundWorker worker, int eddig, int osszes, string message)
        {
            // The percentage uses integer division: 3 of 8 gives 300/8 = 37. When osszes is 0 or
            // less, nothing is reported.
            if (worker.WorkerReportsProgress && osszes > 0) worker.ReportProgress(eddig * 100 / osszes, message);
        }
    }
}
