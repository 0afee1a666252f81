namespace Structure
{
    /// <summary>
    /// Types of the spectra in the Spectrum table
    /// </summary>
    public enum SpectrumType : int
    {
        /// <summary>
        /// Spectral distribution of a lamp (type 1; type 2 are filter spectra)
        /// </summary>
        SpectrumDistribution = 1,
    }
}
