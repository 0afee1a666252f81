namespace Structure
{
    /// <summary>
    /// Status values of a filter node (kept in its Status information)
    /// </summary>
    public enum FilterStatus : int
    {
        Deleted = (int)StatusInfo.Deleted,
    }
}
