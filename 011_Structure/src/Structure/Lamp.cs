namespace Structure
{
    /// <summary>
    /// Settings of lamps used in light emitting objects
    /// </summary>
    public static class Lamp
    {
        /// <summary>
        /// How a light emitting object takes over the data of a lamp put into it
        /// </summary>
        public enum UpdateModes : int
        {
            /// <summary>
            /// All lamp data are taken over (the default)
            /// </summary>
            LampUpdateAll = 0,
        }
    }
}
