using System.Linq;

namespace Structure
{
	public enum InfoTypes : int
	{
		_FileCategory = 0,		// legacy property
		MountingHeight = 1,
		DefaultDistance = 2,
		PartName = 3,
		NoLamps = 4,
		TotalLoad = 5,		// legacy property
		Comment = 6,
		MountingType = 7,
		Status = 8,
		FileName = 9,
		RalnerenId = 10,		// legacy property for the photometry
		ProductType = 11,
		FluxCorrectionFactor = 12,	// legacy property for the photometry
		ChargingPower = 13,		// legacy property for CLE data
		StandByPower = 14,		// legacy property for CLE data
		LampCanOverridePhotometry = 15,		// legacy property for CLE data
		LargestExtent = 16,		// legacy property
		CriterionTypeId = 17,	// legacy property for the photometry
		CriterionSubTypeId = 18,	// legacy property for the photometry
		InternalName = 19,               // only existing in manufacturer info node, only defined by dial, currently not supported by UpdTool2
		LanguageId = 20,
		Plane = 21,		// legacy property
		SortNo = 22,		// legacy property from version 55.5
		EmBaLuFa = 23,		// legacy property
		ImportId = 24,	// legacy property
		UpdateGuid = 25,
		ParentId = 26,
		RotationOrderId = 27,
		StandardLampID = 28,		// legacy property from version 55.6
		InternalMarkLI = 29,
		LeoID = 30,		// leo id from Lampinfo or Norm-Part-No from LWF -> for external partners
		ILIC = 31,		// volume of a luminaire case, read with the case and taken out of its infos
	}
}
