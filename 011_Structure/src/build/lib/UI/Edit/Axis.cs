namespace Structure
{
    // legacy property for mirroring
    public enum Axis : int
    {
        X = 1,
        Y,	// = 2
        Z,	// = 3
        Tilt,     // entfallen als Parameter hier
        LeoRot,     // entfallen als Parameter hier
    }
}
