namespace Structure
{
    /// <summary>
    /// Fixed nodes of the catalogue's node structure that other nodes are linked below
    /// (node 0 is the root, node 3 holds the short filters)
    /// </summary>
    public enum SpecialStructureNodes : int
    {
        StandardHierarchy = 1,
        HierarchyItemNodes = 2,
    }
}
