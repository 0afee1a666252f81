using System;

namespace Structure
{
    [Flags]
    public enum LicenseFeatures1 : ulong
    {
        Standard = 0x0,  // unused bit flag for license = neutral default
        CreatePdfFromDB = 0x1,
        AdvancedStati = 0x2,			// ESYTOOQ-241 no info about status displayed, ESYTOOQ-282 calculation (product status)
        UserDefinedMountingTypes = 0x4, // ESYTOOQ-247 mounting information for LES
        AdvancedGroups5 = 0x8,	//ab 2012
        AdvancedGroups10 = 0x10,		//ab 2012
        Hierarchy = 0x20,		//ab 2012
        EnableModels = 0x40,        //ab 2012   INIT SESSION
        AdditionalTexts = 0x80,		//ab 2012
        AdditionalFiles = 0x100,		//ab 2012
        MaintenanceSpecialLuminaire = 0x200,		//ab 2012
        CompactLuminaireInput = 0x400,		//ab 2012
        GraphicSpektraEditor = 0x800,		//ab 2012
        LDTExport = 0x1000,		//ab 2012
        GroupPictures = 0x2000,		//ab 2012
        LDTEditor = 0x4000,		// neutral since 2012
        TimeBasedStati = 0x8000,		// independent since 2013
        DataImportExport = 0x10000,		// independent since 2014
        AccessoryManagement = 0x20000,
        MultiUser = 0x40000,
        DisableDesignCriteria = 0x80000,
		EnableExportCheckSettings = 0x100000,		// independent since 2015
		ExportGAEB = 0x200000,		// independent since 2015
		ExportB2063 = 0x400000,		// independent since 2015
		ULDExport = 0x800000,        //ab 2017
		AdditionalLinks = 0x1000000,		//ab 2017
		AdditionalTextsLamp = 0x2000000,		//ab 2017
		AdditionalFilesLamp = 0x4000000,		//ab 2017
		AdditionalLinksLamp = 0x8000000,		//ab 2017
		GroupDescriptionText = 0x10000000,		//ab 2017
		AdditionalTextsGroup = 0x20000000,		//ab 2017
		AdditionalFilesGroup = 0x40000000,		//ab 2017
		AdditionalLinksGroup = 0x80000000,		//ab 2017
		ManufacturerInformation = 0x100000000,		//ab 2018
	}

    [Flags]
    public enum LicenseFeatures2 : ulong
    {
        GroupNamesEdit = 0x1,		// maintaining group names for language dependency = introdution with manufacturer import template -> includes an API call
    }

	[Flags]
	public enum LicenseFeatures3 : ulong
	{
		Demo = 0x1,		// Demo sessions or Premium sessions switch, no UI for the application user
	}


    [Flags]
    public enum LicenseFeatures4 : ulong
    {
        L1028 = 0x1,
		L1029 = 0x2,
		L1030 = 0x4,
		L1031 = 0x8,
		L1032 = 0x10,
		L1033 = 0x20,
		L1034 = 0x40,
		L1035 = 0x80,
		L1036 = 0x100,
		L1038 = 0x200,
		L1040 = 0x400,
		L1041 = 0x800,
		L1043 = 0x1000,
		L1044 = 0x2000,
		L1045 = 0x4000,
		L1048 = 0x8000,
		L1049 = 0x10000,
		L1050 = 0x20000,
		L1051 = 0x40000,
		L1053 = 0x80000,
		L1055 = 0x100000,
		L1060 = 0x200000,
		L1061 = 0x400000,
		L1062 = 0x800000,
		L1063 = 0x1000000,
		L2052 = 0x2000000,
		L2057 = 0x4000000,
		L2067 = 0x8000000,
		L2070 = 0x10000000,
	}
}
