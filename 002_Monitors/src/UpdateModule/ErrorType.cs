namespace Dial.Catalogues.Update
{
    // The error type of an error pattern.
    public enum ErrorType
    {
        // Type not found.
        Unknown,
        
        // Any generic exception.
        Exception,
        
        // Exception while connecting to the remote URL.
        ConnectingUrl,
        
        // Download exception.
        Download,
        
        // The current and declared sizes differ.
        InvalidSize,
        
        // The current and declared checksums differ.
        InvalidChecksum,
        
        // Exception with the external setup.
        ExternalSetup,
        
        // Update exception.
        Update
    }
}
