namespace Structure
{
    // legacy property for mirroring
    public enum Planes : int
    {
        XY = 1,
        XZ,	// = 2
        YZ,	// = 3
    }
}
