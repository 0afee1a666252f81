/*
 * Keeps a manufacturer's data on a serializable BasicFilesObject node. Text values such as name,
 * address, description, e-mail, URL, database version and release notes are stored per language
 * through the inherited GetDialDefinedLDIString and SetDialDefinedLDIString helpers, each keyed by
 * a LanguageDependentInfoTypes member, while InternalName uses the language-independent info
 * helpers. Logo and picture are kept in the inherited m_Files list and located by picture
 * category, a sub-type that tells logo from picture, and language ID. The getters return the first
 * match or null; the setters overwrite every match in place and append only when nothing matched.
 */
using System;
using Structure;

namespace Structure
{
	[Serializable]
	public class ManufacturerInfo : BasicFilesObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ManufacturerInfo()
		{
			// Tags the node as a manufacturer-info node with sub-type 0.
			NodeType = (int)NodeTypes.ManufacturerInfo;
			NodeSubType = 0;
		}

		/// <summary>
		/// Interner Name des Herstellers
		/// </summary>
		public string InternalName
		{
			get { return this.GetDialDefinedInfoValue(InfoTypes.InternalName, string.Empty); }
			set { this.SetDialDefinedInfoValue(InfoTypes.InternalName, value); }
		}
		
		/// <summary>
		/// Logo eines Herstellers
		/// </summary>
		/// <param name="langID"></param>
		/// <returns></returns>
		public File GetLogo(int langID)
		{
			// Scans m_Files in list order and returns the first non-null entry that is a picture
			// with the logo sub-type and the requested language; null slots are skipped because
			// SetLogo can write null into the list.
			foreach (File file in m_Files)
				if (file != null)
					if (file.FileCategory == (int)FileCategories.Picture)
						if (file.NodeSubType == (int)NodeSubTypes.PictureManufacturerLogo)
							if (file.LanguageID == langID)
								return file;
			// Reached when no logo exists for this language, even if other languages have one; no
			// other language is tried.
			return null;
		}

		public void SetLogo(int langID, File file)
		{
			// Records whether any slot was overwritten; the loop does not stop at the first match,
			// so duplicate logos for one language are all replaced by the same file.
			bool setter = false;
			for (int i = 0; i < m_Files.Count; i++)
			{
				if (m_Files[i] != null)
					if (m_Files[i].FileCategory == (int)FileCategories.Picture)
						if (m_Files[i].NodeSubType == (int)NodeSubTypes.PictureManufacturerLogo)
							if (m_Files[i].LanguageID == langID)
							{
								// Passing null clears the slot rather than removing it; GetLogo
								// then skips that entry and returns null for this language.
								m_Files[i] = file;
								setter = true;
							}
			}

			// Example: the first SetLogo for language 1 appends, a second SetLogo for language 1
			// replaces that entry. The file is appended as given, so its category, sub-type and
			// LanguageID must match the arguments or GetLogo will not find it.
			if (!setter)
				m_Files.Add(file);
		}

		/// <summary>
		/// Bild eines Herstellers
		/// </summary>
		/// <param name="langID"></param>
		/// <returns></returns>
		public File GetPicture(int langID)
		{
			// Same search as GetLogo but for the manufacturer picture sub-type, so a logo and a
			// picture for one language never match each other.
			foreach (File file in m_Files)
				if (file != null)
					if (file.FileCategory == (int)FileCategories.Picture)
						if (file.NodeSubType == (int)NodeSubTypes.PictureManufacturer)
							if (file.LanguageID == langID)
								return file;
			return null;
		}

		public void SetPicture(int langID, File file)
		{
			// Mirrors SetLogo: every matching picture slot is overwritten, and the file is
			// appended only if none matched.
			bool setter = false;
			for (int i = 0; i < m_Files.Count; i++)
			{
				if (m_Files[i] != null)
					if (m_Files[i].FileCategory == (int)FileCategories.Picture)
						if (m_Files[i].NodeSubType == (int)NodeSubTypes.PictureManufacturer)
							if (m_Files[i].LanguageID == langID)
							{
								m_Files[i] = file;
								setter = true;
							}
			}

			if (!setter)
				m_Files.Add(file);
		}

		/// <summary>
		/// Adresse des Herstellers
		/// </summary>
		/// <param name="langID"></param>
		/// <param name="address"></param>
		/// <returns></returns>
		public void SetAdress(int langID, string address)
		{
			// Each langID holds its own address; setting one language leaves the others unchanged.
			this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Address, langID, address);
		}

		public string GetAdress(int langID)
		{
			return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Address, langID);
		}

		/// <summary>
		/// Name des Hersteller
		/// </summary>
		/// <returns></returns>
		public string GetName(int langID)
		{
			// Names are per language, so GetName(1) and GetName(2) read separate entries.
			return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
		}
		public void SetName(int langID, string name)
		{
			this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
		}

		/// <summary>
		/// Datenbankversion des Herstellers
		/// </summary>
		/// <returns></returns>
		public string GetDBVersion(int langID)
		{
			// Stored per language like the other text fields, although it holds a version string.
			return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.DBVersion, langID);
		}
		public void SetDBVersion(int langID, string databaseVersion)
		{
			this.SetDialDefinedLDIString(LanguageDependentInfoTypes.DBVersion, langID, databaseVersion);
		}

		/// <summary>
		/// Beschreibung der Hersteller DB
		/// </summary>
		/// <param name="langID"></param>
		/// <returns></returns>
		public string GetDescription(int langID)
		{
			return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Description, langID);
		}
		public void SetDescription(int langID, string description)
		{
			this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Description, langID, description);
		}

		/// <summary>
		/// E-Mail-Adresse des Hersteller
		/// </summary>
		/// <param name="langID"></param>
		/// <returns></returns>
		public string GetEmailAdress(int langID)
		{
			return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Email, langID);
		}
		public void SetEmailAdress(int langID, string emailAdress)
		{
			this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Email, langID, emailAdress);
		}

		/// <summary>
		/// URL des Hersteller
		/// </summary>
		/// <param name="langID"></param>
		/// <returns></returns>
		public string GetURL(int langID)
		{
			return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.URL, langID);
		}
		public void SetURL(int langID, string url)
		{
			this.SetDialDefinedLDIString(LanguageDependentInfoTypes.URL, langID, url);
		}

		/// <summary>
		/// Release Notes des Herstellers
		/// </summary>
		/// <param name="langID"></param>
		/// <returns></returns>
		public string GetReleaseNote(int langID)
		{
			return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.ReleaseNote, langID);
		}

		/// <summary>
		/// Shares the per-language store, keyed by ReleaseNote.
		/// </summary>
		public void SetReleaseNote(int langID, string text)
		{
			this.SetDialDefinedLDIString(LanguageDependentInfoTypes.ReleaseNote, langID, text);
		}

    }
}
