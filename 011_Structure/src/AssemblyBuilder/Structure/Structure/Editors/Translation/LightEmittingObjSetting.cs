/*
 * Enumerates the six orderings of the X, Y and Z axes as values 0 to 5.
 */
namespace Structure
{
    public enum RotationOrders : int
    {
        XYZ = 0,
        XZY = 1,
        YXZ = 2,
        YZX = 3,
        ZXY = 4,
        ZYX = 5
    }
}
