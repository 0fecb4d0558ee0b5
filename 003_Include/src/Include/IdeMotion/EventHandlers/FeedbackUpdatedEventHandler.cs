namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event handler for new feedback received
    /// </summary>
    public delegate void FeedbackUpdatedEventHandler();
}
