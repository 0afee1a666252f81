namespace Dial.Catalogues.Update
{
    // Represents the result of the check performed after a file has been
    // downloaded.
    public enum FileConsistencyCheckResult
    {
        // The file is consistent.
        Consistent,
        
        // The file is invalid.
        Invalid,
        
        // The size of the file is different from the declared size.
        InvalidSize,
        
        // The checksum of the file is different from the declared checksum.
        InvalidChecksum
    }
}
