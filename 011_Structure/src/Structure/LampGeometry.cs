/*
 * Lamp node (NodeType Lamp, sub type 2) holding lamp MFs, a lamp type id, lamp data and a
 * photometry file kept inside the inherited Files list. Name and lamp colour are stored as
 * DialDefined language-dependent info per language id. Clone makes a deep copy by binary
 * serialization, so every object reachable from the lamp must be serializable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Structure
{
    [Serializable()]
    public class LampGeometry : Geometry, ICloneable
    {
        // LampMFs
        List<LampMF> m_LampMFs = new List<LampMF>();
        // LampTypeId
        int m_LampTypeID = -1;
        // LampData
        LampDataObj m_LampData;

        public LampGeometry()
        {
            NodeType = (int)NodeTypes.Lamp;
            NodeSubType = 2;	// normalized
        }

        public override string ToString()
        {
            // Uses the name in language 0, giving "ID - name".
            return this.ID + " - " + this.GetName(0);
        }

        public int LampTypeID
        {
            get { return m_LampTypeID; }
            set { m_LampTypeID = value; }
        }

        public LanguageDependentInformation Name
        {
            get { return this.GetDialDefinedLDI(LanguageDependentInfoTypes.Name); }
            set
            {
                // Only a non-null LDI of the Name type with DialDefined equal to 1 is accepted;
                // anything else throws.
                if (value != null &&
                    value.InformationTypeID == (int)LanguageDependentInfoTypes.Name &&
                    value.DialDefined == 1)
                    this.SetDialDefinedLDI(value);
                else
                    throw new ArgumentException("The LDI is null, has the wrong information type or is not dialdefined!");
            }
        }

        public LampDataObj LampData
        {
            get { return m_LampData; }
            set { m_LampData = value; }
        }

        public File PhotometryFile
        {
            get
            {
                // Returns the first non-null file with NodeSubType 3, or null if there is none.
                foreach (File curFile in this.Files)
                    if (curFile != null && curFile.NodeSubType == 3)
                        return curFile;

                return null;
            }
            set
            {
                SetPhotometryFile(value);
            }
        }

        public List<LampMF> LampMFs
        {
            get { return m_LampMFs; }
            set { m_LampMFs = value; }
        }

        /// <summary>
        /// Overwrites the first sub-type-3 entry in place, even with null, which leaves that slot
        /// null and invisible to the getter. Only when no such entry exists is a non-null file
        /// appended.
        /// </summary>
        private void SetPhotometryFile(File photometryFile)
        {
            bool found = false;
            // PhotometryFile is a list of one
            for (int i = 0; i < this.Files.Count; i++)
                if (this.Files[i] != null && this.Files[i].NodeSubType == 3)
                {
                    this.Files[i] = photometryFile;
                    found = true;
                    break;
                }

            // if not found of due to undefined State add now
            if (!found && photometryFile != null)
                this.Files.Add(photometryFile);

        }

        public void SetName(Int32 langID, string name)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
        }

        public string GetName(Int32 langID)
        {
            string result = this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
            return result;
        }

        public string GetLampColor(Int32 langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.LampColor, langID);
        }

        public void SetLampColor(Int32 langID, string lampColor)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.LampColor, langID, lampColor);
        }

        // simple wrapper
        public string UpdateGUID
        {
            // Yields an empty string when no UpdateGuid info is set.
            get { return this.GetDialDefinedInfoValue(InfoTypes.UpdateGuid, String.Empty); }
            internal set { this.SetDialDefinedInfoValue(InfoTypes.UpdateGuid, value); }
        }

        public object Clone()
        {
            // Serializing into memory and reading it back yields a separate object graph, so
            // changes to the copy's lists and data do not reach the original.
            MemoryStream stream = new MemoryStream();

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);

            stream.Position = 0;
            object result = formatter.Deserialize(stream);
            stream.Close();

            return result;
        }
    }
}
