/*
 * Saves lamp geometry nodes and their related records to an OLE DB database, removes rows that
 * nothing links to any more, and fills lookup tables from enums. SaveLamp runs inside one
 * transaction. It either inserts a Node row under a freshly allocated ID or reconciles an existing
 * node. It then attaches spectrum, maintenance-factor, file, information, language-dependent
 * information and lamp-data records through link rows, reusing rows that the Check* helpers find
 * and calling GetNextFreeID for new ones. Failures raise OnOperationFailed, roll back and return
 * -1. The cleanup methods find rows with no referencing link (LEFT JOIN … Is Null) and delete
 * them, and the import methods insert one row per enum member and ignore any insert that throws.
 */
using System.Data;
using System;
using System.Data.OleDb;
using Dial.Data.OleDatabases;
using System.Collections.Generic;
using Dial.Ralneren.LuminaireDataTools;

namespace Structure
{
	public partial class DBA
	{
		/// <summary>
		/// Returns the lamp's node ID on success and -1 on null input or any failure. For example,
		/// with newNode true and a lamp whose ID is 12, it might return 57, the next free Node ID,
		/// and lamp.ID becomes 57. If anything throws, the change is rolled back and lamp.ID goes
		/// back to 12.
		/// </summary>
		public int SaveLamp(LampGeometry lamp, bool newNode)
		{
			// Remembers the caller's ID so that the catch block of the new-node path can restore
			// lamp.ID after it has been overwritten with a new ID.
			int originLampID = -1;
			if (lamp == null)
				return -1;
			// This assignment happens before the transaction starts, so a rollback does not undo
			// it, and the lamp keeps the generated GUID even when the save fails.
			if (string.IsNullOrEmpty(lamp.UpdateGUID))
				lamp.UpdateGUID = Guid.NewGuid().ToString();

			// When newNode is true, a new Node ID is always allocated, even if lamp.ID is already
			// set. When it is false, lamp.ID is kept and the node is created, undeleted or checked
			// as needed.
			if (newNode)
			{
				this.BeginTransaction();
				try
				{
					foreach (Information info in lamp.Infos)
					{
						// Only the first information of type UpdateGuid whose predefined flag is 1
						// is examined, because both branches break. If an identical row is already
						// stored, the content gets a new GUID so that this copy no longer matches
						// that row. Otherwise the content stays as it is.
						if (info.DialDefined == 1 && info.InformationTypeID == (int)InfoTypes.UpdateGuid)
						{
							if (this.CheckInformationInDB(info, true) == -1)
								break;
							info.Content = Guid.NewGuid().ToString();
							break;
						}
					}
					originLampID = lamp.ID;
					// The new ID is taken inside the transaction, so a rollback discards the Node
					// row that uses it.
					int newId = this.GetNextFreeID(TableNames.Node.ToString(), true);
					lamp.ID = newId;
					string cmdText = "INSERT INTO Node (ID, NodeTypeID, NodeSubTypeID) VALUES ([LampID:], [NodeTypeID:], [NodeSubTypeID:])";
					OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
					OleDatabaseCommandParameter parameter = new OleDatabaseCommandParameter("LampID", OleDbType.Integer, lamp.ID);
					OleDatabaseCommandParameter parameter2 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Geometry);
					OleDatabaseCommandParameter parameter3 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.Lamp);
					parameters.Add(parameter);
					parameters.Add(parameter2);
					parameters.Add(parameter3);
					// The insert must affect exactly one row. Any other count throws a plain
					// exception, which the catch block reports with message code 0.
					if (this.ExecuteDBNonQuery(cmdText, parameters, true) != 1)
						throw new Exception();
					// Makes the new lamp node a child of node 3 unless that link already exists.
					if (!this.CheckLinkInDB(3, TableNames.Node, lamp.ID, TableNames.Node, true))
					{
						this.CreateLink(3, TableNames.Node, lamp.ID, TableNames.Node);
					}
					// A LampTypeID of -1 means there is no lamp type. Any other value must resolve
					// to a design-criterion lamp-type node, or the save fails with message code 2.
					if (lamp.LampTypeID != -1)
					{
						if (this.AssertNodeInDB(lamp.LampTypeID, (int)NodeTypes.DesignCriterion, (int)NodeSubTypes.DCLampType, false, true) != NodeResult.Success)
						{
							throw new ReferenceNotFoundException("LampTypeNode check failed!");
						}
						if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lamp.LampTypeID, TableNames.Node, true))
						{
							this.CreateLink(lamp.ID, TableNames.Node, lamp.LampTypeID, TableNames.Node);
						}
					}
					if (lamp.SpectrumRef != null)
					{
						// An ID of -1 from GetSpectrum means the spectrum is not stored. It is
						// saved now only if it has an ID, a label, the distribution type and
						// content. Otherwise "Spectrum not found." aborts the save.
						if (this.GetSpectrum(lamp.SpectrumRef.ID, true).ID == -1)
						{
							if (lamp.SpectrumRef.ID != -1 &&
								!string.IsNullOrEmpty(lamp.SpectrumRef.Label) &&
								lamp.SpectrumRef.Type == (int)SpectrumType.SpectrumDistribution &&
								!string.IsNullOrEmpty(lamp.SpectrumRef.Content))
							{
								if (!this.SaveSpectrum(lamp.SpectrumRef, true))
								{
									throw new ReferenceNotFoundException("Spectrum could not be saved.");
								}
								else
								{
									// A successful save of a missing spectrum is only reported as
									// a debug event with message code 1, and the lamp save
									// continues.
									DBAEventArgs e = new DBAEventArgs();
									e.MessageCode = 1;
									e.Message = "Spectrum saved during lamp creation!";
									e.MethodeName = "SaveLamp";
									e.ThrownException = null;
									this.OnOperationDebug(e);
								}
							}
							else
							{
								throw new ReferenceNotFoundException("Spectrum not found.");
							}
						}
						// The spectrum is linked whether it was found or has just been saved.
						if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lamp.SpectrumRef.ID, TableNames.Spectrum, true))
						{
							this.CreateLink(lamp.ID, TableNames.Node, lamp.SpectrumRef.ID, TableNames.Spectrum);
						}
					}
					if (lamp.LampMFs != null && lamp.LampMFs.Count > 0)
					{
						foreach (LampMF lampMF in lamp.LampMFs)
						{
							// CheckLampMFInDB returns the ID of a matching stored row, or -1. A
							// match is reused and only linked. A new row gets the next free LampMF
							// ID.
							lampMF.ID = this.CheckLampMFInDB(lampMF, true);
							if (lampMF.ID == -1)
							{
								lampMF.ID = this.GetNextFreeID(TableNames.LampMF.ToString(), true);
								// When SaveLampMF returns false, no link is made and no exception
								// is raised, so the lamp is saved without that maintenance factor.
								if (this.SaveLampMF(lampMF))
								{
									if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF, true))
									{
										this.CreateLink(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
									}
								}
							}
							else
							{
								if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF, true))
								{
									this.CreateLink(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
								}
							}
						}
					}
					// Files are handed to SaveFileList under the new lamp ID inside the same
					// transaction.
					this.SaveFileList(lamp.ID, lamp.Files, true);
					// This uses the same reuse-or-insert pattern as the maintenance factors. For a
					// reused row, info.ID is left unchanged and the found ID is linked. For a new
					// row, info.ID is overwritten with the allocated ID.
					foreach (Information info in lamp.Infos)
					{
						int infoID = this.CheckInformationInDB(info, true);
						if (infoID == -1)
						{
							int infoId = this.GetNextFreeID(TableNames.Information.ToString(), true);
							info.ID = infoId;
							this.SaveInformation(info);
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, info.ID, TableNames.Information, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, info.ID, TableNames.Information);
							}
						}
						else
						{
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, infoID, TableNames.Information, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, infoID, TableNames.Information);
							}
						}
					}
					// Language-dependent information follows the information pattern above, using
					// its own table and its own ID sequence.
					foreach (LanguageDependentInformation info in lamp.LangDepInfos)
					{
						int infoID = this.CheckLanguageDependentInformationInDB(info, true);
						if (infoID == -1)
						{
							int infoId = this.GetNextFreeID(TableNames.LanguageDependentInfo.ToString(), true);
							info.ID = infoId;
							this.SaveLanguageDependentInformation(info);
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, info.ID, TableNames.LanguageDependentInfo, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, info.ID, TableNames.LanguageDependentInfo);
							}
						}
						else
						{
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, infoID, TableNames.LanguageDependentInfo, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, infoID, TableNames.LanguageDependentInfo);
							}
						}
					}
					// In the new-node path, lamp data always gets a new ID and a new row, even if
					// lamp.LampData already carried an ID. A null LampData throws here and rolls
					// the whole save back.
					lamp.LampData.ID = this.GetNextFreeID(TableNames.LampData.ToString(), true);
					this.SaveLampData(lamp.LampData);
					if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lamp.LampData.ID, TableNames.LampData, true))
					{
						this.CreateLink(lamp.ID, TableNames.Node, lamp.LampData.ID, TableNames.LampData);
					}
					// The transaction is committed only after every record and link has been
					// written.
					this.EndTransaction();
					return lamp.ID;
				}
				catch (Exception ex)
				{
					// ReferenceNotFoundException is reported as message code 2 and every other
					// exception as 0. The event is raised before the rollback. Only lamp.ID is
					// restored; IDs already written into maintenance factors, information objects
					// and LampData stay changed.
					DBAEventArgs e = new DBAEventArgs();
					e.MessageCode = 0;
					if (ex is ReferenceNotFoundException)
					{
						e.MessageCode = 2;
					}
					e.Message = ex.Message;
					e.ThrownException = ex;
					e.MethodeName = "SaveLamp";
					this.OnOperationFailed(e);
					this.RollBackTransaction();
					lamp.ID = originLampID;
					return -1;
				}
			}
			else
			{
				// The update path keeps lamp.ID. It clears each kind of child link before
				// re-linking, so that the stored links match the lamp object's current contents.
				this.BeginTransaction();
				try
				{
					// NodeMarkedDeleted leads to an undelete, and NodeNotFound leads to the node
					// row being re-inserted under the same ID. Any other result except Success
					// aborts the save with message code 2.
					NodeResult lampExists = AssertNodeInDB(lamp.ID, (int)NodeTypes.Geometry, (int)NodeSubTypes.Lamp, true, true);
					if (lampExists == NodeResult.NodeMarkedDeleted)
					{
						if (!this.UndeleteLamp(lamp.ID, true))
						{
							throw new Exception("LampNode is marked deleted, undelete failed!");
						}
					}
					else if (lampExists == NodeResult.NodeNotFound)
					{
						string cmdText = "INSERT INTO Node (ID, NodeTypeID, NodeSubTypeID) VALUES ([LampID:], [NodeTypeID:], [NodeSubTypeID:])";
						OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
						OleDatabaseCommandParameter parameter = new OleDatabaseCommandParameter("LampID", OleDbType.Integer, lamp.ID);
						OleDatabaseCommandParameter parameter2 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.Geometry);
						OleDatabaseCommandParameter parameter3 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.Lamp);
						parameters.Add(parameter);
						parameters.Add(parameter2);
						parameters.Add(parameter3);
						if (this.ExecuteDBNonQuery(cmdText, parameters, true) != 1)
							throw new Exception();
						else
						{
							DBAEventArgs e = new DBAEventArgs();
							e.MessageCode = 1;
							e.Message = "LampNode recreated";
							e.MethodeName = "SaveLamp";
							e.ThrownException = null;
							this.OnOperationDebug(e);
						}
					}
					else if (lampExists != NodeResult.Success)
					{
						throw new ReferenceNotFoundException("Lamp node check failed!");
					}

					// Removes every spectrum link of this lamp before re-linking. A lamp whose
					// SpectrumRef is null therefore ends up with no spectrum link. The number of
					// deleted rows is not checked.
					string statement = "DELETE FROM Link WHERE ParentID=[LampID:] AND ChildTableNameID=[ChildTableNameID:]";
					OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> p = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
					OleDatabaseCommandParameter p2 = new OleDatabaseCommandParameter("LampID", OleDbType.Integer, lamp.ID);
					OleDatabaseCommandParameter p3 = new OleDatabaseCommandParameter("ChildTableNameID", OleDbType.Integer, (int)TableNames.Spectrum);
					p.Add(p2);
					p.Add(p3);
					this.ExecuteDBNonQuery(statement, p, true);

					if (lamp.SpectrumRef != null)
					{
						if (this.GetSpectrum(lamp.SpectrumRef.ID, true).ID == -1)
						{
							if (lamp.SpectrumRef.ID != -1 &&
								!string.IsNullOrEmpty(lamp.SpectrumRef.Label) &&
								lamp.SpectrumRef.Type == (int)SpectrumType.SpectrumDistribution &&
								!string.IsNullOrEmpty(lamp.SpectrumRef.Content))
							{
								if (!this.SaveSpectrum(lamp.SpectrumRef, true))
								{
									throw new ReferenceNotFoundException("Spectrum could not be saved.");
								}
								else
								{
									DBAEventArgs e = new DBAEventArgs();
									e.MessageCode = 1;
									e.Message = "Spectrum saved during lamp creation!";
									e.MethodeName = "SaveLamp";
									e.ThrownException = null;
									this.OnOperationDebug(e);
								}
							}
							else
							{
								throw new ReferenceNotFoundException("Spectrum not found.");
							}
						}
						if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lamp.SpectrumRef.ID, TableNames.Spectrum, true))
						{
							this.CreateLink(lamp.ID, TableNames.Node, lamp.SpectrumRef.ID, TableNames.Spectrum);
						}
					}

					// Maintenance-factor links are cleared first, so factors that have been
					// dropped from lamp.LampMFs are unlinked. Their rows are not deleted here.
					this.DeleteLinkByChildType(lamp.ID, (int)TableNames.LampMF, true);
					if (lamp.LampMFs != null && lamp.LampMFs.Count > 0)
					{
						foreach (LampMF lampMF in lamp.LampMFs)
						{
							lampMF.ID = this.CheckLampMFInDB(lampMF, true);
							if (lampMF.ID == -1)
							{
								lampMF.ID = this.GetNextFreeID(TableNames.LampMF.ToString(), true);
								if (this.SaveLampMF(lampMF))
								{
									if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF, true))
									{
										this.CreateLink(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
									}
								}
							}
							else
							{
								if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF, true))
								{
									this.CreateLink(lamp.ID, TableNames.Node, lampMF.ID, TableNames.LampMF);
								}
							}
						}
					}
					// Lamp-type node links are cleared before the optional re-link, so a
					// LampTypeID of -1 leaves the lamp without a lamp type.
					this.DeleteNodeLinkByChildNodeType(lamp.ID, (int)NodeTypes.DesignCriterion, (int)NodeSubTypes.DCLampType, true);
					if (lamp.LampTypeID != -1)
					{
						if (this.AssertNodeInDB(lamp.LampTypeID, (int)NodeTypes.DesignCriterion, (int)NodeSubTypes.DCLampType, false, true) != NodeResult.Success)
						{
							throw new ReferenceNotFoundException("LampTypeNode check failed!");
						}
						if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lamp.LampTypeID, TableNames.Node, true))
						{
							this.CreateLink(lamp.ID, TableNames.Node, lamp.LampTypeID, TableNames.Node);
						}
					}
					this.SaveFileList(lamp.ID, lamp.Files, true);
					// All information links of the lamp are dropped, so only the entries now in
					// lamp.Infos are linked afterwards.
					this.DeleteAllInfoLinks(lamp.ID, true);
					foreach (Information info in lamp.Infos)
					{
						int infoID = this.CheckInformationInDB(info, true);
						if (infoID == -1)
						{
							int infoId = this.GetNextFreeID(TableNames.Information.ToString(), true);
							info.ID = infoId;
							this.SaveInformation(info);
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, info.ID, TableNames.Information, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, info.ID, TableNames.Information);
							}
						}
						else
						{
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, infoID, TableNames.Information, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, infoID, TableNames.Information);
							}
						}
					}
					// The same clear-then-relink step as for information, applied to
					// language-dependent information.
					this.DeleteAllLangDepInfoLinks(lamp.ID, true);
					foreach (LanguageDependentInformation info in lamp.LangDepInfos)
					{
						int infoID = this.CheckLanguageDependentInformationInDB(info, true);
						if (infoID == -1)
						{
							int infoId = this.GetNextFreeID(TableNames.LanguageDependentInfo.ToString(), true);
							info.ID = infoId;
							this.SaveLanguageDependentInformation(info);
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, info.ID, TableNames.LanguageDependentInfo, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, info.ID, TableNames.LanguageDependentInfo);
							}
						}
						else
						{
							if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, infoID, TableNames.LanguageDependentInfo, true))
							{
								this.CreateLink(lamp.ID, TableNames.Node, infoID, TableNames.LanguageDependentInfo);
							}
						}
					}
					// When the update reports false, lamp data that has an ID other than -1 is
					// inserted under that ID. For example, LampData.ID 17 with no stored row is
					// saved as 17. Null lamp data or an ID of -1 aborts with message code 2.
					if (!this.UpdateLampData(lamp.LampData))
					{
						if (lamp.LampData != null && lamp.LampData.ID != -1)
						{
							this.SaveLampData(lamp.LampData);
						}
						else
						{
							throw new ReferenceNotFoundException("LampData not found!");
						}
					}
					if (!this.CheckLinkInDB(lamp.ID, TableNames.Node, lamp.LampData.ID, TableNames.LampData, true))
					{
						this.CreateLink(lamp.ID, TableNames.Node, lamp.LampData.ID, TableNames.LampData);
					}
					this.EndTransaction();
					return lamp.ID;
				}
				catch (Exception ex)
				{
					// No ID has to be restored here, because the update path never changes
					// lamp.ID.
					DBAEventArgs e = new DBAEventArgs();
					e.MessageCode = 0;
					if (ex is ReferenceNotFoundException)
					{
						e.MessageCode = 2;
					}
					e.Message = ex.Message;
					e.ThrownException = ex;
					e.MethodeName = "SaveLamp";
					this.OnOperationFailed(e);
					this.RollBackTransaction();
					return -1;
				}
			}
		}
		/// <summary>
		/// Removes only the Node row. Callers such as CleanUpDatabase delete the node's links
		/// first.
		/// </summary>
		public void DeleteNode(int nodeID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cpc = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter cp = new OleDatabaseCommandParameter("ID", OleDbType.Integer, nodeID);
			cpc.Add(cp);
			ExecuteDBNonQuery("DELETE FROM Node WHERE ID=[ID:]", cpc, transaction);
		}
		/// <summary>
		/// Each pass asks CheckUnusedNodes for unused node IDs and deletes them with their links.
		/// Passes repeat until the list comes back empty. AdditionalInfo must be a List&lt;int&gt;,
		/// otherwise Count throws. The returned count covers only the deleted nodes, not the
		/// articles removed afterwards.
		/// </summary>
		public int CleanUpDatabase(bool transaction)
		{
			int RecordsAffected = 0;
			bool clean = false;
			while (!clean)
			{
				CheckInfo check = CheckUnusedNodes(null, transaction);
				if ((check.AdditionalInfo as List<int>).Count == 0)
				{
					clean = true;
					break;
				}
				else
				{
					foreach (int id in check.AdditionalInfo as List<int>)
					{
						// For each node, the rows that use it as a parent in NodeLink, the
						// information and language-dependent link tables, and Link are removed
						// before the Node row itself.
						this.DeleteAllNodeLinks(id, transaction);
						this.DeleteAllInfoLinks(id, transaction);
						this.DeleteAllLangDepInfoLinks(id, transaction);
						this.DeleteLinks(id, transaction);
						this.DeleteNode(id, transaction);
						RecordsAffected++;
					}
				}
			}
			// Runs after the node cleanup, so articles whose last link went with a deleted node
			// are caught here. Its count is not added to the result.
			this.CleanUpArticleInfos(transaction);
			return RecordsAffected;
		}
		/// <summary>
		/// Returns the number of deleted Article rows, or 0 when every article is the child of some
		/// link tagged with the Article table ID.
		/// </summary>
		public int CleanUpArticleInfos(bool transaction)
		{
			string statement = "SELECT Article.ID\r\n            FROM Article LEFT JOIN Link ON (Article.ID = Link.ChildID AND Link.ChildTableNameID=[TableNameID:]) \r\n            WHERE Link.ChildID Is Null";
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> cmdCollection = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter cmdParam1 = new OleDatabaseCommandParameter("TableNameID", OleDbType.Integer, (int)TableNames.Article);
			cmdCollection.Add(cmdParam1);
			DataTable dt = ExecuteDBQuery(statement, cmdCollection, transaction);
			int rows = dt.Rows.Count;
			List<int> ids = new List<int>();
			for (int x = 0; x < rows; x++)
			{
				int id = Convert.ToInt32(dt.Rows[x]["ID"]);
				ids.Add(id);
			}
			int RecordsAffected = 0;
			if (ids.Count > 0)
			{
				// The integer IDs are joined into a comma list. For example, IDs 4 and 9 give
				// "4,9," and, after trimming, DELETE … IN (4,9).
				string ID = string.Empty;
				foreach (int id in ids)
				{
					ID += id + ",";
				}
				ID = ID.TrimEnd(',');
				statement = "DELETE * FROM Article WHERE Article.ID in (" + ID + ")";
				RecordsAffected = ExecuteDBNonQuery(statement, null, transaction);
			}
			return RecordsAffected;
		}
		/// <summary>
		/// Runs four orphan checks and passes each ID list to the matching delete method. A list
		/// that is present but empty is still passed on. A check that leaves AdditionalInfo unset,
		/// as the two checks below do when the connection is not open, skips that delete.
		/// </summary>
		public void CleanUpUnusedInfos(bool transaction)
		{
			CheckInfo result = CheckInformationOrphans(transaction);
			List<int> ids = result.AdditionalInfo as List<int>;
			if (ids != null)
			{
				DeleteInformation(ids, transaction);
			}

			result = CheckLangDepInfoOrphans(transaction);
			ids = result.AdditionalInfo as List<int>;
			if (ids != null)
			{
				DeleteLangDepInformation(ids, transaction);
			}

			result = CheckLampMFOrphans(transaction);
			ids = result.AdditionalInfo as List<int>;
			if (ids != null)
			{
				DeleteLampMF(ids, transaction);
			}

			result = CheckGeoHeightLEOOrphans(transaction);
			ids = result.AdditionalInfo as List<int>;
			if (ids != null)
			{
				DeleteGeometryHeightLEO(ids, transaction);
			}
		}
		/// <summary>
		/// Seeds TableName, the language-dependent info types, the information types and the node
		/// types from their enums, using each member's integer value as the ID and its name as the
		/// content or label. Each insert runs in its own try, so a failing row is ignored and the
		/// loop continues.
		/// </summary>
		public void ImportEnums(bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
			foreach (TableNames t in Enum.GetValues(typeof(TableNames)))
			{
				try
				{
					parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
					parameters.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, (int)t));
					parameters.Add(new OleDatabaseCommandParameter("[Content:]", OleDbType.VarWChar, t.ToString()));
					parameters.Add(new OleDatabaseCommandParameter("[PrimaryKeyName:]", OleDbType.VarWChar, string.Empty));
					// PrimaryKeyName is always written as an empty string.
					ExecuteDBNonQuery("INSERT INTO TableName ([ID], [Content], [PrimaryKeyName]) VALUES ([ID:], [Content:], [PrimaryKeyName:])", parameters, transaction);
				}
				catch { }
			}
			foreach (LanguageDependentInfoTypes type in Enum.GetValues(typeof(LanguageDependentInfoTypes)))
			{
				try
				{
					ImportLanguageDependentInfoType(type, transaction);
				}
				catch { }
			}
			foreach (InfoTypes types in Enum.GetValues(typeof(InfoTypes)))
			{
				try
				{
					ImportInformationType(types, transaction);
				}
				catch { }
			}
			this.ImportNodeTypes(transaction);
		}
		/// <summary>
		/// Inserts one NodeType row per member, for example NodeTypes.Geometry with the label
		/// "Geometry". Any insert that throws is skipped.
		/// </summary>
		public void ImportNodeTypes(bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
			foreach (NodeTypes t in Enum.GetValues(typeof(NodeTypes)))
			{
				try
				{
					parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
					parameters.Add(new OleDatabaseCommandParameter("ID:", OleDbType.Integer, (int)t));
					parameters.Add(new OleDatabaseCommandParameter("Label:", OleDbType.VarWChar, t.ToString()));
					ExecuteDBNonQuery("INSERT INTO NodeType (ID, [Label]) VALUES ([ID:], [Label:])", parameters, transaction);
				}
				catch { }
			}
		}
		/// <summary>
		/// Works like ImportNodeTypes, but for NodeSubType. ImportEnums does not call it.
		/// </summary>
		public void ImportNodeSubTypes(bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
			foreach (NodeSubTypes t in Enum.GetValues(typeof(NodeSubTypes)))
			{
				try
				{
					parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
					parameters.Add(new OleDatabaseCommandParameter("ID:", OleDbType.Integer, (int)t));
					parameters.Add(new OleDatabaseCommandParameter("Label:", OleDbType.VarWChar, t.ToString()));
					ExecuteDBNonQuery("INSERT INTO NodeSubType (ID, [Label]) VALUES ([ID:], [Label:])", parameters, transaction);
				}
				catch { }
			}
		}
		/// <summary>
		/// Inserts a single information type with its predefined flag set to 1. Exceptions reach
		/// the caller, where ImportEnums ignores them.
		/// </summary>
		private void ImportInformationType(InfoTypes infoType, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
			parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, (int)infoType));
			parameters.Add(new OleDatabaseCommandParameter("[Label:]", OleDbType.VarWChar, infoType.ToString()));
			parameters.Add(new OleDatabaseCommandParameter("[DialDefined:]", OleDbType.Integer, 1));
			ExecuteDBNonQuery("INSERT INTO InformationType (ID, [Label], DialDefined) VALUES ([ID:], [Label:], [DialDefined:])", parameters, transaction);
		}
		/// <summary>
		/// Works like ImportInformationType, but writes to LanguageDependentInfoType.
		/// </summary>
		private void ImportLanguageDependentInfoType(LanguageDependentInfoTypes infoType, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters;
			parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			parameters.Add(new OleDatabaseCommandParameter("[ID:]", OleDbType.Integer, (int)infoType));
			parameters.Add(new OleDatabaseCommandParameter("[Label:]", OleDbType.VarWChar, infoType.ToString()));
			parameters.Add(new OleDatabaseCommandParameter("[DialDefined:]", OleDbType.Integer, 1));
			ExecuteDBNonQuery("INSERT INTO LanguageDependentInfoType (ID, [Label], DialDefined) VALUES ([ID:], [Label:], [DialDefined:])", parameters, transaction);
		}
		/// <summary>
		/// Deletes every Link row whose parent is the given ID, whatever the child table is.
		/// </summary>
		public void DeleteLinks(int parentID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID);
			parameters.Add(param);
			ExecuteDBNonQuery("DELETE FROM Link WHERE ParentID=[ID:]", parameters, transaction);
		}
		/// <summary>
		/// Deletes every NodeLink row whose parent is the given ID, whatever the child node's type.
		/// </summary>
		public void DeleteAllNodeLinks(int parentID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("ID", OleDbType.Integer, parentID);
			parameters.Add(param);
			ExecuteDBNonQuery("DELETE FROM NodeLink WHERE ParentID=[ID:]", parameters, transaction);
		}
		/// <summary>
		/// Removes only the NodeLink rows from this parent to child nodes of type Group.
		/// </summary>
		public void DeleteAllGroupLinks(int parentID, bool transaction)
		{
			DeleteNodeLinkByChildNodeType(parentID, (int)NodeTypes.Group, transaction);
		}
		/// <summary>
		/// Removes only the NodeLink rows from this parent to child nodes of type DesignCriterion.
		/// </summary>
		public void DeleteAllDesignCategorieLinks(int parentID, bool transaction)
		{
			DeleteNodeLinkByChildNodeType(parentID, (int)NodeTypes.DesignCriterion, transaction);
		}
		/// <summary>
		/// Follows NodeLink from the lamp node to child nodes of file type with the photometry
		/// subtype. It returns the first row's ID, or -1 when there is none. If several children
		/// match, the query sets no order.
		/// </summary>
		public int GetLampPhotometryFileNodeID(int lampNodeID, bool transaction)
		{
			OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
			OleDatabaseCommandParameter param = new OleDatabaseCommandParameter("LampNodeID", OleDbType.Integer, lampNodeID);
			OleDatabaseCommandParameter param2 = new OleDatabaseCommandParameter("NodeTypeID", OleDbType.Integer, (int)NodeTypes.File);
			OleDatabaseCommandParameter param3 = new OleDatabaseCommandParameter("NodeSubTypeID", OleDbType.Integer, (int)NodeSubTypes.Photometry);
			parameters.Add(param);
			parameters.Add(param2);
			parameters.Add(param3);
			DataTable dt=ExecuteDBQuery("SELECT FileNode.ID AS FileNodeID\r\n\t\t\tFROM (Node INNER JOIN NodeLink ON Node.ID = NodeLink.ParentID) INNER JOIN Node AS FileNode ON NodeLink.ChildID = FileNode.ID\r\n\t\t\tWHERE (((Node.ID)=[LampNodeID:]) AND ((FileNode.NodeTypeID)=[NodeTypeID:]) AND ((FileNode.NodeSubTypeID)=[NodeSubTypeID:]))", parameters, transaction);
			if (dt.Rows.Count > 0)
			{
				return Convert.ToInt32(dt.Rows[0]["FileNodeID"]);
			}
			return -1;
		}
		/// <summary>
		/// With an open connection, Result is true and the list is empty when every
		/// language-dependent info is linked. Otherwise Result is false, the message is set and the
		/// orphan IDs are listed. With the connection not open, no query runs, Result is false and
		/// AdditionalInfo is left unset.
		/// </summary>
		public CheckInfo CheckLangDepInfoOrphans(bool transaction)
		{
			CheckInfo result = new CheckInfo();
			if (m_DBI.State == ConnectionState.Open)
			{
				DataTable dt = ExecuteDBQuery("SELECT DISTINCT LanguageDependentInfo.ID\r\n\t\t\t\tFROM LanguageDependentInfo LEFT JOIN LanguageDependentInfoLink ON LanguageDependentInfo.ID = LanguageDependentInfoLink.ChildID\r\n\t\t\t\tWHERE (((LanguageDependentInfoLink.ChildID) Is Null));", null, transaction);
				int rows = dt.Rows.Count;
				List<int> ids = new List<int>();
				if (rows > 0)
				{
					for (int x = 0; x < rows; x++)
					{
						int id = Convert.ToInt32(dt.Rows[x]["ID"]);
						ids.Add(id);
					}
				}
				if (rows == 0)
				{
					result.Result = true;
					result.AdditionalInfo = ids;
				}
				else
				{
					result.Message = "Some language dependent information are unlinked!";
					result.Result = false;
					result.AdditionalInfo = ids;
				}
			}
			else
			{
				result.Result = false;
			}
			return result;
		}
		/// <summary>
		/// Works like CheckLangDepInfoOrphans, but finds Information rows whose ID never appears as
		/// a child in InformationLink.
		/// </summary>
		public CheckInfo CheckInformationOrphans(bool transaction)
		{
			CheckInfo result = new CheckInfo();
			if (m_DBI.State == ConnectionState.Open)
			{
				DataTable dt = ExecuteDBQuery("SELECT Information.ID AS ID\r\n\t\t\t\tFROM Information LEFT JOIN InformationLink ON Information.ID = InformationLink.ChildID\r\n\t\t\t\tWHERE (((InformationLink.ChildID) Is Null));", null, transaction);
				int rows = dt.Rows.Count;
				List<int> ids = new List<int>();
				if (rows > 0)
				{
					for (int x = 0; x < rows; x++)
					{
						int id = Convert.ToInt32(dt.Rows[x]["ID"]);
						ids.Add(id);
					}
				}
				if (rows == 0)
				{
					result.Result = true;
					result.AdditionalInfo = ids;
				}
				else
				{
					result.Message = "Not all information are linked.!";
					result.Result = false;
					result.AdditionalInfo = ids;
				}
			}
			else
			{
				result.Result = false;
			}
			return result;
		}
	}
}
