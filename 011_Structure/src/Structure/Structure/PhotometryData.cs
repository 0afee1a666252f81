/*
 * Holds the photometric settings of one light-emitting object: distribution type, dimming value,
 * emergency flag, CIE type, parasitic power, flux correction factor, insertion side and the rules
 * for how a lamp may update this data. It is a serializable record without logic; the six rotation
 * and position members are marked Obsolete.
 */
using System;

namespace Structure
{
   [Serializable()]
   public class PhotometryData
   {
      /// <summary>
      /// Without an access modifier this field is private like the others; -1 stands until an ID is
      /// assigned.
      /// </summary>
      int m_ID = -1;
      private double m_RotX;
      private double m_RotY;
      private double m_RotZ;
      private double m_PosX;
      private double m_PosY;
      private double m_PosZ;
      /// <summary>
      /// Defaults that differ from zero: distribution type Distance, lamp override allowed, update
      /// flag LampUpdateAll, flux correction factor 1 and insertion side 1; every other value
      /// starts at 0 or false.
      /// </summary>
      private int m_LumDistType = (int)LumDistTypes.Distance;
      private double m_DimValue;
      private bool m_Emergency;
      private int m_CIELightEmittingObjTypeID;
      private double m_ParasiticPower;
      private bool m_LampCanOverridePhotometry = true;
      private int m_LampUpdateFlag = (int)Lamp.UpdateModes.LampUpdateAll;
      private double m_FluxCorrectionFactor = 1;
      private int m_LDTInsertionSide = 1;

      public int ID
      {
         get { return m_ID; }
         set { m_ID = value; }
      }
      /// <summary>
      /// Obsolete only makes the compiler warn at each use; the value is still stored, returned and
      /// serialized with the object.
      /// </summary>
      [Obsolete("Wird nicht verwendet: Zur Rotation der LEO-Fläche GeoModX benutzen!")]
      public  double RotX
      {
         get { return m_RotX; }
         set { m_RotX = value; }
      }
      [Obsolete("Wird nicht verwendet: Zur Rotation der LEO-Fläche GeoModY benutzen!")]
      public double RotY
      {
         get { return m_RotY; }
         set { m_RotY = value; }
      }
      [Obsolete("Wird nicht verwendet: Zur Rotation der LEO-Fläche GeoModZ benutzen!")]
      public double RotZ
      {
         get { return m_RotZ; }
         set { m_RotZ = value; }
      }
      [Obsolete("Wird nicht verwendet: Zur Positionierung der LEO-Fläche GeoModX benutzen!")]
      public double PosX
      {
         get { return m_PosX; }
         set { m_PosX = value; }
      }
      [Obsolete("Wird nicht verwendet: Zur Positionierung der LEO-Fläche GeoModY benutzen!")]
      public double PosY
      {
         get { return m_PosY; }
         set { m_PosY = value; }
      }
      [Obsolete("Wird nicht verwendet: Zur Positionierung der LEO-Fläche GeoModZ benutzen!")]
      public double PosZ
      {
         get { return m_PosZ; }
         set { m_PosZ = value; }
      }
      public int LumDistType
      {
         get { return m_LumDistType; }
         set { m_LumDistType = value; }
      }
      public  double DimValue
      {
         get { return m_DimValue; }
         set { m_DimValue = value; }
      }
      public  bool Emergency
      {
         get { return m_Emergency; }
         set { m_Emergency = value; }
      }
      public int CIELightEmittingObjTypeID
      {
         get { return m_CIELightEmittingObjTypeID; }
         set { m_CIELightEmittingObjTypeID = value; }
      }
      public double ParasiticPower
      {
         get { return m_ParasiticPower; }
         set { m_ParasiticPower = value; }
      }
      /// <summary>
      /// Starts as true, so a new object allows lamp override unless a caller clears it.
      /// </summary>
      public bool LampCanOverridePhotometry
      {
         get { return m_LampCanOverridePhotometry; }
         set { m_LampCanOverridePhotometry = value; }
      }
      public int LampUpdateFlag
      {
         get { return m_LampUpdateFlag; }
         set { m_LampUpdateFlag = value; }
      }
      /// <summary>
      /// A freshly created object has factor 1 instead of the numeric default 0.
      /// </summary>
      public double FluxCorrectionFactor
      {
         get { return m_FluxCorrectionFactor; }
         set { m_FluxCorrectionFactor = value; }
      }
      
      public int LDTInsertionSide
      {
          get { return m_LDTInsertionSide; }
          set { m_LDTInsertionSide = value; }
      }
      
      
   }
}
