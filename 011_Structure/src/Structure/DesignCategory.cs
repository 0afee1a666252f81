using System;
using System.Runtime.Serialization;

namespace Structure
{
    /// <summary>
    /// Represents a design category-class.
    /// </summary>
    [Serializable]
    public class DesignCategory : BasicObject
    {
        /// <summary>
        /// Get or Sets the Dx database ID.
        /// </summary>
        public int DxID
        {
           get { return Convert.ToInt32(GetDialDefinedInfoValue(InfoTypes.RalnerenId, -1d));}
           set { SetDialDefinedInfoValue(InfoTypes.RalnerenId, (double)value); }
        }

       /// <summary>
       /// Ger or Sets the name.
       /// </summary>
       public void SetName(int langID, string name)
       {
          LanguageDependentInformation LDI = new LanguageDependentInformation();
          int tempID = -1;
          bool found = false;

          //find the right ldi and set name
          foreach (LanguageDependentInformation tempLDI in this.m_LangDepInfos)
          {
             if (tempLDI.InformationTypeID == (int)LanguageDependentInfoTypes.Name && tempLDI.DialDefined == 1)
             {
                found = true;
                tempID = tempLDI.ID;
                if (langID == tempLDI.LangID)
                     {
                    //so it is the same language
                    tempLDI.Content = name;
                    break;
                     }
                //different language - store it as a translation of tempLDI
                tempLDI.Translations[langID] = name;
                break;
             }
          }

          //add it
          if (!found)
          {
             LDI.Content = name;
             LDI.ID = tempID;
             LDI.DialDefined = 1;
             LDI.InformationTypeID = (int)LanguageDependentInfoTypes.Name;
             LDI.LangID = langID;
             this.m_LangDepInfos.Add(LDI);
          }
       }

       /// <summary>
       /// Get or Sets the name.
       /// </summary>
       public string GetName(int langID)
       {
          LanguageDependentInformation tempLDI = new LanguageDependentInformation();
          string name = string.Empty;

          //find the right ldi and get the name
          foreach (LanguageDependentInformation l in this.m_LangDepInfos)
          {
             if ((l.InformationTypeID == (int)LanguageDependentInfoTypes.Name) && (l.DialDefined == 1))
             {
                tempLDI = l;
                break;
             }
          }
          

          if (tempLDI.LangID == langID)
          {
               //it's the same language
             name = tempLDI.Content;
          }
          else if (tempLDI.Translations.ContainsKey(langID))
          {
                //the name is translated into the wanted language
             name = tempLDI.Translations[langID];
          }

          return name;
       }

       /// <summary>
       /// Gets the name of the object as readable string.
       /// </summary>
       /// <returns>
       /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
       /// </returns>
       public override string ToString()
       {
           if (this.GetName(this.DisplayLanguage) == string.Empty)
           {
               return this.GetName(0);
           }
           else
           {
               return this.GetName(this.DisplayLanguage);
           }
       }

       /// <summary>
       /// Get the name as LDI
       /// </summary>
       public LanguageDependentInformation GetNameLDI()
       {
          LanguageDependentInformation tempLDI = new LanguageDependentInformation();

          //find the right ldi and get the ldi
          foreach (LanguageDependentInformation l in this.m_LangDepInfos)
          {
             if ((l.InformationTypeID == (int)LanguageDependentInfoTypes.Name) && (l.DialDefined == 1))
             {
                tempLDI = l;
                break;
             }
          }

          return tempLDI;
       }

       [OptionalField]
       private int m_DisplayLanguage = 0;
       /// <summary>
       /// Language in which the String will be displayed.
       /// </summary>
       public int DisplayLanguage
       {
           get { return m_DisplayLanguage; }
           set { m_DisplayLanguage = value; }
       }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DesignCategory()
           :base()
        {
            this.NodeType = 20;
        }

        public DesignCategory(int nodeSubType)
           : base()
        {
            this.NodeType = 20;
            this.NodeSubType = nodeSubType;
        }
    }
}
