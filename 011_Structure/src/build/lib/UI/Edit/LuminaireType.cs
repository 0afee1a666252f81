/*
 * Numbers luminaire variants 0 to 4, with the four Simple variants before Complex.
 */
namespace Structure
{
    public enum LuminaireType : int
    {
        Simple = 0,
        SimpleWithModel = 1,
        SimpleLED = 2,
        SimpleWithModelLED = 3,
        Complex = 4
    }
}
