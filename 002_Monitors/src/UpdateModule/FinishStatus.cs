namespace Dial.Catalogues.Update
{
    // Represents the possible outcomes of an update process.
    public enum FinishStatus
    {
        // The result is unknown.
        Unknown,
        
        // Update was explicitly aborted.
        UpdateAborted,
        
        // An update was not necessary.
        UpdateNotNecessary,
        
        // The update finished and the setup was launched.
        UpdateFinished
    }
}
