namespace Structure
{
    /// <summary>
    /// Lichtrichtungen, für die Grafiken im Hellfeld verwendet wurden
    /// </summary>
    public enum LightDirection : int
    {
		Down = 0x1,
		Front = 0x2,
		Side = 0x4,
    }
}
