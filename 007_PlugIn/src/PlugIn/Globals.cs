namespace PlugInUtilities
{
    /// <summary>
    /// An enum to contain all the tabs that the application has
    /// </summary>
    public enum Tabs
    {
        Search = 0,
        Detail,
        Update,
        Manuf
    }
}
