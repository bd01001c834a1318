namespace obratia
{
    /// <summary>
    /// The program's scanner (TWAIN) device: the TwainEventHandler and TwainTransferReadyHandler
    /// delegates name it as their sender. The scan dialog (dokpopup) asks it for pages; the pages
    /// of a scan arrive through TwainTransferReady.
    /// </summary>
    public class WpfTwain
    {
        public event TwainTransferReadyHandler TwainTransferReady;

        /// <summary>
        /// Starts a scan on the TWAIN data source. No TWAIN data source manager is reached here,
        /// so no scan starts and the answer is false.
        /// </summary>
        public bool Acquire()
        {
            return false;
        }
    }
}
