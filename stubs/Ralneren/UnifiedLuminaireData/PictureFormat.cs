// Stand-in for the Ralneren host's COM API (Dial.Ralneren.UnifiedLuminaireData):
// the picture formats the host delivers a light-distribution (LVK) picture in.
namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Picture format of a light-distribution (LVK) picture.
    /// </summary>
    public enum PictureFormat
    {
        Bmp = 0,
        Jpeg = 1,
        Png = 2,
        Gif = 3
    }
}
