/*
 * Holds four height values, one for each of the C0, C90, C180 and C270 directions named by its
 * properties, plus an ID; it is a plain serializable record with no logic.
 */
using System;

namespace Structure
{
   [Serializable()]
   public class GeometryHeightLEO
   {
      /// <summary>
      /// -1 until an ID is assigned; the heights start at 0.
      /// </summary>
      private int m_ID = -1;
      private double m_HeightC0;
      private double m_HeightC90;
      private double m_HeightC180;
      private double m_HeightC270;

      #region public properties
      public int ID
      {
         get { return m_ID; }
         set { m_ID = value; }
      }
      public double HeightC0
      {
         get { return m_HeightC0; }
         set { m_HeightC0 = value; }
      }
      public double HeightC90
      {
         get { return m_HeightC90; }
         set { m_HeightC90 = value; }
      }
      public double HeightC180
      {
         get { return m_HeightC180; }
         set { m_HeightC180 = value; }
      }
      public double HeightC270
      {
         get { return m_HeightC270; }
         set { m_HeightC270 = value; }
      }
      #endregion
   }
}
