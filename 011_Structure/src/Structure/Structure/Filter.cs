/*
 * Filter is a geometry node of subtype Filter. It holds a Spectrum and a picture file kept in the
 * inherited Files list. It also stores an update GUID and language-dependent name, number and
 * description, all read and written through the base class's info helpers.
 */
using System;

namespace Structure
{
    public class Filter : BasicFilesObject
    {
        public Spectrum Spectrum
        {
            get;
            set;
        }
        public File Picture
        {
            get
            {
                // The first non-null file tagged PictureProduct counts as the picture. Null is
                // returned when there is none.
                foreach (File f in this.Files)
                {
                    if (f != null && f.NodeSubType == (int)NodeSubTypes.PictureProduct)
                        return f;
                }
                return null;
            }
            set
            {
                // The first PictureProduct slot is replaced in place. Assigning null therefore
                // leaves a null entry in Files, which the getter skips. A non-null value is tagged
                // PictureProduct so the getter can find it again.
                bool found = false;
                for (int i = 0; i < this.Files.Count; i++)
                {
                    if (this.Files[i] != null && this.Files[i].NodeSubType == (int)NodeSubTypes.PictureProduct)
                    {
                        if (value != null)
                            value.NodeSubType = (int)NodeSubTypes.PictureProduct;
                        this.Files[i] = value;
                        found = true;
                        break;
                    }
                }
                // An entry is appended only when no picture slot exists and a value is given.
                // Clearing a filter that has no picture changes nothing.
                if (!found && value != null)
                {
                    value.NodeSubType = (int)NodeSubTypes.PictureProduct;
                    this.Files.Add(value);
                }
            }
        }
        public string UpdateGUID
        {
            get
            {
                // This returns an empty string when no update GUID has been stored.
                return this.GetDialDefinedInfoValue(InfoTypes.UpdateGuid, System.String.Empty);
            }
            internal set
            {
                this.SetDialDefinedInfoValue(InfoTypes.UpdateGuid, value);
            }
        }
        public string GetNumber(int langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Number, langID);
        }
        public string GetDescription(int langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Description, langID);
        }
        public string GetName(int langID)
        {
            return this.GetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID);
        }
        public void SetName(int langID, string name)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Name, langID, name);
        }
        public void SetDescription(int langID, string description)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Description, langID, description);
        }
        public void SetNumber(int langID, string number)
        {
            this.SetDialDefinedLDIString(LanguageDependentInfoTypes.Number, langID, number);
        }
        public Filter()
        {
            // The node type and subtype are set here so the object is classified as a geometry
            // filter.
            this.NodeType = (int)NodeTypes.Geometry;
            this.NodeSubType = (int)NodeSubTypes.Filter;
        }

    }
}
