/*
 * Gives names to the numeric node type and sub-type codes stored on geometries.
 */
namespace Structure {
    /// <summary>
    /// Named codes for NodeType. For example, 1 is Equipment, 3 is Optional and 23 is Module,
    /// matching the literals the builders test.
    /// </summary>
    enum TLNodeType {
        Unknown = 0,
        Equipment = 1,
        Geometry = 2,
        Optional = 3,
        LightEmittingSurface = 4,
        MeasurementReport = 5,
        Drawing = 6,
        Texture = 7,
        Luminaire = 8,
        ElectricalInformation = 9,
        Appendage = 10,
        ProductImage = 11,
        LightEmittingObj = 12,
        ModuleMounted = 13,
        UserDataSource = 14,
        LightEmittingArea = 15,
        LEDPackage = 16,
        Unidentified = 17,
        TextureOverlay = 18,
        TextureWall = 19,
        EmergencyBallast = 21,
        Driver = 22,
        Module = 23
    }

    /// <summary>
    /// Sub-type values are reused across groups, for example 0 and 1. A value's meaning depends on
    /// the node's type, and ToString on a shared value returns only one of its names.
    /// </summary>
    enum TLNodeSubType {
        UNDEFINED = 0,

        Geometry_General = 0,
        Geometry_Specific = 1,
        Geometry_Lamp = 2,

        LightEmittingSurface_Specific = 3,
        LightEmittingSurface_General = 4,
        LightEmittingSurface_Data = 5,
        LightEmittingSurface_Alternative = 6,

        Optional_Geometry = 1,
        Optional_LightEmittingSurface = 2
    }
}
