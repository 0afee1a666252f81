using System;
using Dial.Security.Cryptography;
using System.Windows.Forms;

namespace Structure
{
	/// <summary>
	/// Represents a spectrum object
	/// </summary>
	[Serializable]
	public class Spectrum
	{
		/// <summary>
		/// The label member variable
		/// </summary>
		private string m_Label;
		/// <summary>
		/// The content member variable
		/// </summary>
		private string m_Content;

		/// <summary>
		/// Gets or sets the label of the spectrum
		/// </summary>
		public string Label
		{
			get { return m_Label; }
			set { m_Label = value; }
		}

		/// <summary>
		/// Gets or sets the content of the spectrum
		/// </summary>
		public string Content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}


		/// <summary>
		/// Gets or sets the type of the spectrum
		/// </summary>
		public int Type
		{
            get { return m_Type; }
            set { m_Type = value; }
        }

        private int m_Type;
        /// <summary>
        /// Gets or sets the ID of the spectrum
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        #region member variables
        /// <summary>
        /// Member variable for the ID of the spectrum
        /// </summary>
        private int m_ID = -1;
        #endregion

        #region construtors
        /// <summary>
        /// Default constructor
        /// </summary>
        public Spectrum() { }

		/// <summary>
		/// Constructor for a spectrum object
		/// </summary>
		/// <param name="id">The id of the spectrum</param>
		/// <param name="label">The label of the spectrum</param>
		/// <param name="content">The content of the spectrum</param>
		public Spectrum(int id, string label, string content)
		{
			ID = id;
			m_Label = label;
			m_Content = content;
		}

		/// <summary>
		/// Constructor for a spectrum object
		/// </summary>
		/// <param name="id">The id of the spectrum</param>
		/// <param name="label">The label of the spectrum</param>
		/// <param name="content">The content of the spectrum</param>
		/// <param name="type">The type of the spectrum</param>
		public Spectrum(int id, string label, string content, int type)
		{
			ID = id;
			m_Label = label;
			m_Content = content;
			this.Type = type;
		}
		#endregion

		/// <summary>
		/// Creates a hash-string from the id, the label and the content.
		/// </summary>
		public string CreateHash()
		{
            string val = ID + m_Label + m_Content;
            return MD5Hash.ComputeHash(val);
		}
    }
}
