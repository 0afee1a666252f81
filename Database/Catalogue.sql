-- The catalogue database (Catalogue.dxb): every table and column that the program's code reads or writes,
-- in the Jet engine's SQL (type names COUNTER, LONG, TEXT(n), MEMO, BIT, DATETIME, DOUBLE, LONGBINARY).
-- A new, empty catalogue is this file run, statement by statement, into an empty database file;
-- then DBA.ImportEnums and DBA.ImportNodeSubTypes fill the type tables (TableName, NodeType, NodeSubType,
-- InformationType, LanguageDependentInfoType) from the program's enums.
-- Ids: the code takes a new ID as MAX(ID)+1 and inserts it itself, so those keys are LONG; COUNTER only where
-- the code inserts rows without an id. SearchTable is not here: the search-table code creates it itself.

-- The node tree: every catalogue object (article, geometry, lamp, file, group, ...) is a node.
CREATE TABLE [Node] (
    [ID] LONG,
    [NodeTypeID] LONG,
    [NodeSubTypeID] LONG,
    [Label] TEXT(255),
    CONSTRAINT [PK_Node] PRIMARY KEY ([ID])
);

CREATE TABLE [NodeType] (
    [ID] LONG,
    [Label] TEXT(255),
    CONSTRAINT [PK_NodeType] PRIMARY KEY ([ID])
);

CREATE TABLE [NodeSubType] (
    [ID] LONG,
    [Label] TEXT(255),
    CONSTRAINT [PK_NodeSubType] PRIMARY KEY ([ID])
);

-- Node -> child node.
CREATE TABLE [NodeLink] (
    [ParentID] LONG,
    [ChildID] LONG,
    [SortNo] LONG
);

-- Node -> row of another table, named by ChildTableNameID (TableName.ID, the TableNames enum).
CREATE TABLE [Link] (
    [ParentID] LONG,
    [ChildID] LONG,
    [ChildTableNameID] LONG,
    [SortNo] LONG
);

-- Node -> Information.
CREATE TABLE [InformationLink] (
    [ParentID] LONG,
    [ChildID] LONG,
    [SortNo] LONG
);

-- Node -> LanguageDependentInfo (by its ID, all languages).
CREATE TABLE [LanguageDependentInfoLink] (
    [ParentID] LONG,
    [ChildID] LONG,
    [SortNo] LONG
);

-- Row of a table other than Node -> LanguageDependentInfo (DBA.CreateLink with a parent table other than Node).
CREATE TABLE [PropertyTranslation] (
    [ParentTableID] LONG,
    [ParentID] LONG,
    [LanguageDependentInfoID] LONG,
    [SortNo] LONG
);

-- The TableNames enum (DBA.ImportEnums).
CREATE TABLE [TableName] (
    [ID] LONG,
    [Content] TEXT(255),
    [PrimaryKeyName] TEXT(255),
    CONSTRAINT [PK_TableName] PRIMARY KEY ([ID])
);

CREATE TABLE [Information] (
    [ID] LONG,
    [Content] TEXT(255),
    [NumericContent] DOUBLE,
    [InformationTypeID] LONG,
    [DialDefined] LONG,
    [SortNo] LONG,
    CONSTRAINT [PK_Information] PRIMARY KEY ([ID])
);

-- The InfoTypes enum (DBA.ImportEnums, DialDefined 1).
CREATE TABLE [InformationType] (
    [ID] LONG,
    [Label] TEXT(255),
    [DialDefined] LONG,
    CONSTRAINT [PK_InformationType] PRIMARY KEY ([ID], [DialDefined])
);

-- One row per language of a text: the same ID in each LanguageID (0 is the catalogue's own language).
CREATE TABLE [LanguageDependentInfo] (
    [ID] LONG,
    [LanguageID] LONG,
    [DialDefined] LONG,
    [SortNo] LONG,
    [LanguageDependentInfoTypeID] LONG,
    [Content] MEMO,
    CONSTRAINT [PK_LanguageDependentInfo] PRIMARY KEY ([ID], [LanguageID])
);

-- The LanguageDependentInfoTypes enum (DBA.ImportEnums, DialDefined 1).
CREATE TABLE [LanguageDependentInfoType] (
    [ID] LONG,
    [Label] TEXT(255),
    [DialDefined] LONG,
    CONSTRAINT [PK_LanguageDependentInfoType] PRIMARY KEY ([ID], [DialDefined])
);

CREATE TABLE [Article] (
    [ID] LONG,
    [InternalIdentifier] TEXT(255),
    [TimeStamp] DATETIME,
    [Manufacturer] TEXT(255),
    CONSTRAINT [PK_Article] PRIMARY KEY ([ID])
);

-- ArticleID is the article's node ID; ArticleStatusID the ArticleStatus flags.
CREATE TABLE [_ArticleStatus] (
    [ArticleID] LONG,
    [ArticleStatusID] LONG,
    CONSTRAINT [PK__ArticleStatus] PRIMARY KEY ([ArticleID])
);

-- Properties of the database, e.g. DBStructure (its structure version).
CREATE TABLE [_DatabaseStatus] (
    [Property] TEXT(255),
    [Value] TEXT(255),
    CONSTRAINT [PK__DatabaseStatus] PRIMARY KEY ([Property])
);

CREATE TABLE [_Logging] (
    [ID] COUNTER,
    [TimeStamp] DATETIME,
    [Action] LONG,
    [ToolVersion] TEXT(255),
    [Manufacturer] TEXT(255),
    [Description] MEMO,
    CONSTRAINT [PK__Logging] PRIMARY KEY ([ID])
);

-- A file's content, once per CheckSum; FileName gives it a name, a file node links to the FileName.
CREATE TABLE [FileContent] (
    [ID] LONG,
    [BinaryContent] LONGBINARY,
    [CheckSum] TEXT(255),
    [FileCategory] LONG,
    CONSTRAINT [PK_FileContent] PRIMARY KEY ([ID])
);

CREATE TABLE [FileName] (
    [ID] LONG,
    [Label] TEXT(255),
    [FileContentID] LONG,
    CONSTRAINT [PK_FileName] PRIMARY KEY ([ID])
);

CREATE TABLE [LampData] (
    [ID] LONG,
    [Load] DOUBLE,
    [Flux] DOUBLE,
    [ColorIndex] LONG,
    [CorrectionFactor] DOUBLE,
    [LifeTime] DOUBLE,
    [CIELampTypeID] LONG,
    [EmergencyBallastLumenFactor] DOUBLE,
    [Manufacturer] TEXT(255),
    [ILCOS] TEXT(255),
    [Voltage] DOUBLE,
    [Socket] TEXT(255),
    [ControlGearType] TEXT(255),
    CONSTRAINT [PK_LampData] PRIMARY KEY ([ID])
);

CREATE TABLE [LampMF] (
    [ID] LONG,
    [BurningTime] DOUBLE,
    [LumenMaintenanceFactor] DOUBLE,
    [SurvivalFactor] DOUBLE,
    CONSTRAINT [PK_LampMF] PRIMARY KEY ([ID])
);

CREATE TABLE [LightEmittingObjMF] (
    [ID] LONG,
    [MaintenanceInterval] DOUBLE,
    [MaintenanceFactorVeryClean] DOUBLE,
    [MaintenanceFactorClean] DOUBLE,
    [MaintenanceFactorNormal] DOUBLE,
    [MaintenanceFactorDirty] DOUBLE,
    CONSTRAINT [PK_LightEmittingObjMF] PRIMARY KEY ([ID])
);

CREATE TABLE [GeometryHeightLightEmittingObject] (
    [ID] LONG,
    [HeightC0] DOUBLE,
    [HeightC90] DOUBLE,
    [HeightC180] DOUBLE,
    [HeightC270] DOUBLE,
    CONSTRAINT [PK_GeometryHeightLightEmittingObject] PRIMARY KEY ([ID])
);

-- Axis: 1 = X, 2 = Y, 3 = Z.
CREATE TABLE [GeometryModification] (
    [ID] LONG,
    [Axis] LONG,
    [MinAngle] DOUBLE,
    [MaxAngle] DOUBLE,
    [Step] DOUBLE,
    [DefaultAngle] DOUBLE,
    [BasicAngle] DOUBLE,
    [Displacement] DOUBLE,
    [MinDisplacement] DOUBLE,
    [MaxDisplacement] DOUBLE,
    CONSTRAINT [PK_GeometryModification] PRIMARY KEY ([ID])
);

-- The geometry data of a geometry node.
CREATE TABLE [Geometry] (
    [ID] LONG,
    [GeometryTypeID] LONG,
    [Shape2DID] LONG,
    [Shape3DID] LONG,
    [SizeX] DOUBLE,
    [SizeY] DOUBLE,
    [SizeZ] DOUBLE,
    [Color] LONG,
    [IncludedInMeasurement] BIT,
    [Rotatable] BIT,
    CONSTRAINT [PK_Geometry] PRIMARY KEY ([ID])
);

CREATE TABLE [PhotometryData] (
    [ID] LONG,
    [PosX] DOUBLE,
    [PosY] DOUBLE,
    [PosZ] DOUBLE,
    [RotX] DOUBLE,
    [RotY] DOUBLE,
    [RotZ] DOUBLE,
    [LumDistTypeID] LONG,
    [DimValue] DOUBLE,
    [Emergency] BIT,
    [CIELightEmittingObjTypeID] LONG,
    [ParasiticPower] DOUBLE,
    [FluxCorrectionFactor] DOUBLE,
    [LampCanOverridePhotometry] BIT,
    [LampUpdateFlag] LONG,
    [LDTInsertionSide] LONG,
    CONSTRAINT [PK_PhotometryData] PRIMARY KEY ([ID])
);

CREATE TABLE [Spectrum] (
    [ID] LONG,
    [Label] TEXT(255),
    [Content] MEMO,
    [Type] LONG,
    CONSTRAINT [PK_Spectrum] PRIMARY KEY ([ID])
);

CREATE TABLE [MountingInformation] (
    [ID] LONG,
    [DefaultDistance] DOUBLE,
    [MountingHeight] DOUBLE,
    [MountingTypeMappingID] LONG,
    [DialDefined] LONG,
    CONSTRAINT [PK_MountingInformation] PRIMARY KEY ([ID])
);

-- A mounting type (its name a LanguageDependentInfo) and Ralneren's mounting type; IDs count per DialDefined.
CREATE TABLE [MountingTypeMapping] (
    [ID] LONG,
    [DialDefined] LONG,
    [RalnerenID] LONG,
    [LanguageDependentInfoID] LONG,
    CONSTRAINT [PK_MountingTypeMapping] PRIMARY KEY ([ID], [DialDefined])
);

-- Items of a hierarchy: LanguageID holds the group node, PreviousNodeID the parent item (or the hierarchy node),
-- NodePresentationTypeID the item's info node.
CREATE TABLE [HierarchyNode] (
    [NodeID] LONG,
    [LanguageID] LONG,
    [PreviousNodeID] LONG,
    [HierarchyLevel] LONG,
    [SortNo] LONG,
    [NodePresentationTypeID] LONG,
    CONSTRAINT [PK_HierarchyNode] PRIMARY KEY ([NodeID])
);

-- Reference tables the code only reads.
CREATE TABLE [Shape3D] (
    [ID] LONG,
    [LanguageID] LONG,
    [Label] TEXT(255),
    CONSTRAINT [PK_Shape3D] PRIMARY KEY ([ID], [LanguageID])
);

CREATE TABLE [LuminaireTypeInformation] (
    [ID] LONG,
    [MountingType] LONG,
    [GUIShapeID] LONG,
    [LumDistType] LONG,
    [Shape3D] LONG,
    [Shape2D] LONG,
    [DataItemPosY] DOUBLE,
    [LeoPosX] DOUBLE,
    [LeoPosY] DOUBLE,
    [LeoPosZ] DOUBLE,
    [DefaultDistanceID] LONG,
    [MountingHeightID] LONG,
    [DataItemTextXID] LONG,
    [DataItemTextYID] LONG,
    [DataItemTextZID] LONG,
    [LeoTextXID] LONG,
    [LeoTextYID] LONG,
    [LeoTextZID] LONG,
    [Picture] LONG,
    [Comment] TEXT(255),
    CONSTRAINT [PK_LuminaireTypeInformation] PRIMARY KEY ([ID])
);

CREATE TABLE [GeometryValues] (
    [MountingType] LONG,
    [Shape3D] LONG,
    [Shape2D] LONG,
    [DefaultDistanceEnabled] BIT,
    [MountingHeightEnabled] BIT,
    [DataItemWidthEnabled] BIT,
    [DataItemLengthEnabled] BIT,
    [DataItemHeightEnabled] BIT,
    [LeoWidthEnabled] BIT,
    [LeoLengthEnabled] BIT,
    [PictureSet] LONG,
    [Recessed] BIT
);

CREATE TABLE [LuminairePictures] (
    [ID] LONG,
    [BinaryContent] LONGBINARY,
    CONSTRAINT [PK_LuminairePictures] PRIMARY KEY ([ID])
);

-- The rows a new catalogue starts with.
-- Its structure version, which the PlugIn and the photometry export compare with DBA.MinRequiredDBStructure.
INSERT INTO [_DatabaseStatus] ([Property], [Value]) VALUES ('DBStructure', '3.0.1.0');

-- The fixed nodes 0 to 10 (the code treats nodes above 10 as catalogue content): 0 NotAssigned and 1 Assigned
-- (DBA.CheckDBStructure), below 1 the articles and manufacturer informations, below 3 the lamps, modules,
-- filters, groups and templates; the others are reserved. New nodes are numbered from 11 on.
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (0, 12, 0, 'NotAssigned');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (1, 13, 0, 'Assigned');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (2, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (3, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (4, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (5, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (6, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (7, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (8, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (9, 17, 0, 'Reserved');
INSERT INTO [Node] ([ID], [NodeTypeID], [NodeSubTypeID], [Label]) VALUES (10, 17, 0, 'Reserved');
