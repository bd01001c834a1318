namespace obratia
{
    /// <summary>
    /// The program's scanner (TWAIN) device: the TwainEventHandler and TwainTransferReadyHandler
    /// delegates name it as their sender. No scanner is reached here and no member of it is called
    /// in the files, so it holds none.
    /// </summary>
    public class WpfTwain
    {
    }
}
