namespace Structure
{
	public enum TableNames : int
	{
		Article = 0,
		Information = 1,
		InformationType = 2,
		ObsoleteFile = 3,
		Link = 4,
		Node = 5,
		NodeType = 6,
		LanguageDependentInfo = 7,
		LanguageDependentInfoType = 8,
		PhotometryData = 9,
		Spectrum = 10,
		LumDistType = 11,
		LampData = 12,
		Geometry = 13,
		GeometryModification = 14,
		GeometryType = 15,
		MountingInformation = 16,
		MountingTypeMapping = 17,
		GeometryHeightLightEmittingObject = 18,
		LampMF = 19,
		LightEmittingObjMF = 20,
		TableName = 21,
		NodeLink = 22,		// links of articles to their parents
		InformationLink = 23,		// links of articles to their parents
		LanguageDependentInfoLink = 24,		// links of articles to their parents
		PropertyTranslation = 25,  // Dummytabelle für Änderungszusammenfassung, nicht in der Datenbank enthalten
		FileName = 26,
		FileContent = 27,
		ProductType = 28,
		NodeSubType = 29,
		HierarchyNode = 30,  // Dummytabelle für Änderungszusammenfassung, nicht in der Datenbank enthalten
	}
}
