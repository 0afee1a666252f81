using System;
using System.Collections.Generic;
using Structure;

namespace Structure
{
    /// <summary>
    /// Definiert die optionale Einbaumöglichkeit eines Leuchtmittels
    /// Enthaltene Liste von Einbauarten
    /// </summary>
    [Serializable]
    public class MountingOptional : BasicObject
    {
		private List<Mounting> m_Mountings = new List<Mounting>();

		/// <summary>
		/// Konstruktor
		/// </summary>
		public MountingOptional()
		{
			NodeType = (int)NodeTypes.MountingOptionals;
			NodeSubType = 0;
		}

        public List<Mounting> Mountings
        {
            get { return m_Mountings; }
            set { m_Mountings = value; }
        }
    }
}
