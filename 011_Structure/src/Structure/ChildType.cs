namespace Structure
{
    /// <summary>
    /// Tables the children of a node's links are kept in
    /// </summary>
    public enum ChildType : int
    {
        Spectrum = (int)TableNames.Spectrum,
    }
}
