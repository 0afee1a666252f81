namespace Structure
{
    /// <summary>
    /// Kinds of geometries that the DBA treats apart
    /// </summary>
    public enum GeometryTypes : int
    {
        /// <summary>
        /// Clamp auxiliary geometry: a luminaire case linked to its parent luminaire case
        /// (see Geometry.Parent, which only takes case geometries)
        /// </summary>
        LuminaireClampAux = (int)NodeSubTypes.LuminaireCase,
    }
}
