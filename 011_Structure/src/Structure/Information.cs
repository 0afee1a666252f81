using System;

namespace Structure
{
   /// <summary>
   /// Represents the information given back by ralneren objects.
   /// </summary>
   [Serializable()]
   public class Information
   {
      /// <summary>
      /// Member variable for the ID of the information
      /// </summary>
      private int m_ID;
      /// <summary>
      /// Member variable for the string-content (if existing)
      /// </summary>
      private string m_Content;
      /// <summary>
      /// Member variable for the numeric content (if existing)
      /// </summary>
      private double m_NumericContent;
      /// <summary>
      /// Member variable for the info type id
      /// </summary>
      private int m_InformationTypeID;
      /// <summary>
      /// Member variable for the information whether this info is dialdefined or only user defined
      /// </summary>
      private int m_DialDefined;
      
      /// <summary>
      /// Member variable for custom information value
      /// </summary>
      private object m_Tag;

      /// <summary>
      /// Gets or sets the ID of the information
      /// </summary>
      public int ID
      {
         get { return m_ID; }
         set { m_ID = value; }
      }

      /// <summary>
      /// Gets or sets the content (a string) of the information
      /// </summary>
      public string Content
      {
         get { return m_Content; }
         set { m_Content = value; }
      }

      /// <summary>
      /// Gets or sets the numeric content of the information
      /// </summary>
      public double NumericContent
      {
         get { return m_NumericContent; }
         set { m_NumericContent = value; }
      }

      /// <summary>
      /// Gets or sets the info-type ID of the information
      /// </summary>
      public int InformationTypeID
      {
         get { return m_InformationTypeID; }
         set { m_InformationTypeID = value; }
      }

      /// <summary>
      /// Gets or sets the information whether this information is dial defined or not.
      /// This value is of type int because values of the db OLE database are determined to be 0
      /// for false and -1 for true.
      /// </summary>
      public int DialDefined
      {
         get { return m_DialDefined; }
         set { m_DialDefined = value; }
      }

      /// <summary>
      /// Gets or sets the tag object
      /// </summary>
      public object Tag
      {
         get { return m_Tag; }
         set { m_Tag = value; }
      }

      /// <summary>
      /// Default constructor of the Information class.
      /// </summary>
      public Information()
      {
      }

      /// <summary>
      /// Constructor wih custom content
      /// </summary>
      /// <param name="content">Custom content</param>
      public Information(string content)
      {
          this.m_ID = -1;
          this.m_Content = content;
      }
   }
}
