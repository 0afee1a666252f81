namespace Structure
{
	public enum NodeTypes : int
	{
		Article = 0,
		Geometry = 1,
		GeometryCombi = 2,  // obsolet, nan
		GeometryOptionals = 3,  // obsolet, nan
		Lamp = 4,
		File = 5,
		Language = 6,
		Country = 7,
		FileCombi = 8,  // obsolet, nan
		Mounting = 9,
		LampOptionals = 10,  // obsolet, nan
		MountingOptionals = 11,
		NotAssigned = 12, // for files
		Assigned = 13, // for files
		Photometry = 14,
		GeometryCombiOptionals = 15,  // obsolet, nan
		UndeletableObjects = 16,		// for LampData-files
		Reserved = 17,
		Pool = 18,  // dyna, rel., xx, unlabeled, hersteller fehler, nicht im Typkatalog
		Group = 19,  // LE-Gruppe
		DesignCriterion = 20, //Designcriterion
		Template = 21,  // in anderen Tabellen als Rest enthalten, nicht im Typkatalog
		ManufacturerInfo = 22,
		Module = 23,
		Channel = 24,
		ModuleMountingPoint = 25,
		Hierarchy = 26,
		HierarchyItemInfo = 27,
	}
}
