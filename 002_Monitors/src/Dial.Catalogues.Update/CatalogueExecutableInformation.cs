/*
 * Records a catalogue executable's directory, file name, start parameter, product version and,
 * when exactly one process with that name runs, its process id. The two-argument constructor and
 * the Executable setter derive these from a full path in the same way. The parameterless
 * constructor keeps the defaults until Executable is set.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace Dial.Catalogues.Update
{
    #region CatalogueExecutableInformation
    public class CatalogueExecutableInformation
    {
        #region Member
        private string m_CataloguePath = "";
        private string m_CatalogueExecutableFileName = "";
        private string m_CatalogueStartParameter = "";
        private string m_CatalogueVersion = "0.0.0.0";
        /// <summary>
        /// Null means no single matching process was found, because zero or several processes with
        /// that name were running.
        /// </summary>
        private Int32? m_CatalogueProcessId = null;

        #region Properties

        public string Executable
        {
            // Rebuilds the path from its split parts, so "C:\App\cat.exe" is stored as "C:\App"
            // plus "cat.exe" and returned joined again.
            get { return Path.Combine(m_CataloguePath, m_CatalogueExecutableFileName); }
            set
            {
                // A null or empty path is ignored, and every earlier value stays unchanged.
                if (String.IsNullOrEmpty(value)) return;

                m_CataloguePath = Path.GetDirectoryName(value);
                m_CatalogueExecutableFileName = Path.GetFileName(value);
                m_CatalogueVersion = FileVersionInfo.GetVersionInfo(value).ProductVersion;
                // Matches processes by the file name without its extension, so "cat.exe" becomes
                // "cat". An id is stored only for a unique match. Otherwise the id set earlier is
                // kept.
                Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(value));
                if (processes.Length == 1) m_CatalogueProcessId = processes[0].Id;
            }
        }
        public string ExecutablePath
        {
            get { return m_CataloguePath; }
        }
        public string ExecutableFileName
        {
            get { return m_CatalogueExecutableFileName; }
        }
        public string StartParameter
        {
            get { return m_CatalogueStartParameter; }
            set { m_CatalogueStartParameter = value; }
        }
        public Int32? ProcessId
        {
            // Returns the same value as the field, null included.
            get { return m_CatalogueProcessId.HasValue ? m_CatalogueProcessId.Value : (Int32?)null; }
            set { m_CatalogueProcessId = value; }
        }
        public string Version
        {
            get { return m_CatalogueVersion; }
            set { m_CatalogueVersion = value; }
        }
        #endregion

        #region MemberMethods
        public CatalogueExecutableInformation() { }
        /// <param name="catalogueExecutableFileName"></param>
        /// <param name="catalogueStartParameter"></param>
        public CatalogueExecutableInformation(string catalogueExecutableFileName, string catalogueStartParameter)
        {
            m_CataloguePath = Path.GetDirectoryName(catalogueExecutableFileName);
            m_CatalogueExecutableFileName = Path.GetFileName(catalogueExecutableFileName);
            m_CatalogueStartParameter = catalogueStartParameter;
            // The version comes from the file's version resource, so the file must exist at this
            // path.
            m_CatalogueVersion = FileVersionInfo.GetVersionInfo(catalogueExecutableFileName).ProductVersion;
            Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(catalogueExecutableFileName));
            if (processes.Length == 1) m_CatalogueProcessId = processes[0].Id;
        }
        #endregion
        #endregion
    }
    #endregion
}
