/*
 * Two integer-backed enums: luminaire maintenance categories starting with Undefined at 0, and
 * environment cleanliness levels from VeryClean at 0 to Dirty at 3.
 */
namespace Structure
{
    public enum CIELuminaireMaintenanceTypes : int
    {
        Undefined = 0,
        ManufacturerDefined = 1,
        BareBatten = 2,
        OpenTopHousing = 3,
        ClosedTopHousing = 4,
        EnclosedIP2X = 5,
        DustProofIP5X = 6,
        IndirectUplight = 7,
        AirHandlingForcedVentilated = 8,
    }

    public enum MaintenanceEnvironmentConditions : int
    {
        VeryClean = 0,
        Clean = 1,
        Normal = 2,
        Dirty = 3,
    }
}
