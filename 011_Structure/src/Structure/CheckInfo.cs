using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Structure
{
   /// <summary>
   /// This class is like the CheckInfo-class implemented in VB (only a little bit more object oriented).
   /// It contains information about errors, warnings ect. occured while some processes
   /// are working.
   /// </summary>
   [Serializable]
   public class CheckInfo
   {
      private bool m_Result;
      private string m_Name;
      private string m_Details;
      private string m_Message;
      private string m_Suggestions;
      private object m_AdditionalInfo;
      public List<TreeNode> IncorrectNodes = new List<TreeNode>();

      /// <summary>
      /// Gets or sets the check result
      /// </summary>
      public bool Result
      {
         get { return m_Result; }
         set { m_Result = value; }
      }

      /// <summary>
      /// Gets or sets the name
      /// </summary>
      public string Name
      {
         get { return m_Name; }
         set { m_Name = value; }
      }

      /// <summary>
      /// Gets or sets the details
      /// </summary>
      public string Details
      {
         get { return m_Details; }
         set { m_Details = value; }
      }

      /// <summary>
      /// Gets or sets the message
      /// </summary>
      public string Message
      {
         get { return m_Message; }
         set { m_Message = value; }
      }

      /// <summary>
      /// Gets or sets the suggestions
      /// </summary>
      public string Suggestions
      {
         get { return m_Suggestions; }
         set { m_Suggestions = value; }
      }

      /// <summary>
      /// Gets or sets the additional information object
      /// </summary>
      public object AdditionalInfo
      {
         get { return m_AdditionalInfo; }
         set { m_AdditionalInfo = value; }
      }
   }
}
