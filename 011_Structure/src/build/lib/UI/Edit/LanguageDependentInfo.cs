namespace Structure
{
    public enum LanguageDependentInfoTypes : int
    {
        Name = 0,
        Number = 1,
        Description = 2,
        OrderNo = 3,
        AdvertisementText = 4,
        LanguageDependentInfoTypeName = 5,     // only existing in info type tabel, only defined by dial, currently not supported by UpdTool2
        InformationTypeName = 6,		// legacy property, only existing in info type tabel, only defined by dial, currently not supported by UpdTool2
        LampColor = 7,		// legacy property
        MountingType = 8,		// legacy property
        GroupName = 9,				// merken für Gruppe definiert durch Partner
        DCName = 10,	// Name der DC (Bezeichnung) definiert durch Partner
        Address = 11, // Manufacturer only, not supported by UpdTool2
        AdditionalInformation1 = 12,
        AdditionalInformation2 = 13,
        AdditionalInformation3 = 14,
        AdditionalInformation4 = 15,
        AdditionalInformation5 = 16,
        AdditionalInformation6 = 17,
        AdditionalInformation7 = 18,
        AdditionalInformation8 = 19,
        AdditionalInformation9 = 20,
        AdditionalInformation10 = 21,
		DBVersion = 22,	// Manufacturer only, not supported by UpdTool2
		URL = 23,	// Manufacturer only, not supported by UpdTool2
		Email = 24,	// Manufacturer only, not supported by UpdTool2
		ReleaseNote = 25,	// Manufacturer only, not supported by UpdTool2
    }
}
