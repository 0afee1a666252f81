namespace Structure
{
	public enum NodeSubTypes : int
	{
		none = 0,
		Equipment = 1,
		Lamp = 2,
		Photometry = 3,		// also proc. photometry
		LuminaireCase = 4,
		PictureProduct = 5,
		M3D = 6,
		M4D = 7,
		Group1 = 8,
		Group2 = 9,
		Group3 = 10,
		Group4 = 11,		// for grouping child tyes of typeset
		Group5 = 12,		// Geometrie
		Group6 = 13,		// SpotSet
		Group7 = 14,		// SpotSetCase
		Group8 = 15,		// Mounting
		Group9 = 16,		// MountingParts
		Group10 = 17,		// MountingControlGear
		PictureGroup = 18,
		DCMountingPlace = 19,
		DCMountingType = 20,
		DCAdjustability = 21,
		DCLampType = 22,
		DCShape = 23,
		DCLightDistribution = 24,
		DCIP = 25,
		DCControllability = 26,
		SearchCriteria = 27,
		AdditionalInfo = 28,
		PictureManufacturerLogo = 29,    // Logo of manufacturer
		PictureManufacturer = 30,    // Picture manufacturer is holding (headquarters)
		Filter = 31,
		SingleLES = 32,
		MultiLES = 33,
		GroupRelation = 34,
	}
}
