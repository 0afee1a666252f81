namespace Structure
{
    /// <summary>
    /// Types of light distribution of a light emitting object (LumDistType table)
    /// </summary>
    public enum LumDistTypes : int
    {
        /// <summary>
        /// Light distribution measured at distance (far field), the default
        /// </summary>
        Distance = 0,
    }
}
