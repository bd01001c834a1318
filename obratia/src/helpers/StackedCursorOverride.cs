using System;
using System.Windows.Input;

namespace obratia
{
    /// <summary>
    /// Sets the mouse cursor of the program for the time of a using block; Dispose gives back the
    /// cursor that was set before, so nested blocks restore one another in turn.
    /// </summary>
    public class StackedCursorOverride : IDisposable
    {
        private readonly Cursor elozo;

        public StackedCursorOverride(Cursor cursor)
        {
            elozo = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = elozo;
        }
    }
}
