namespace Structure
{
    /// <summary>
    /// Indexes into the DBA's cache statistics
    /// </summary>
    public enum ObjectCacheData : int
    {
        Hits = 0,
        Misses = 1,
    }
}
