namespace Dial.Catalogues.Update
{
    // Provides different values depending of the progress of an external
    // setup.
    public enum SetupProgressStatus
    {
        // The progress status is unknown.
        Unknown,
        
        // The external setup has just started.
        Starting,
        
        // The external setup reports its progress.
        Progress,
        
        // The external setup has finished its execution.
        Finished
    }
}
