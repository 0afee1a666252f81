namespace Structure
{
    public enum FileCategories : int
    {
        none = 0,
        Picture = 1,
        LDC = 2,		// light distribution curve
        M3D = 3,		// own measurements in 3D
        M4D = 4,		// own measurements in 4D
        PDF = 5,
        AdditionalInfo = 6,
    }
}
