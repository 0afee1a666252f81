// Stand-in for the Ralneren host's COM API (Dial.Ralneren.LuminaireDataTools): hands a product (ULD) to the host,
// i.e. writes it to a file or into the stand-in host's folders (HostFolders).
using System.IO;
using System.Runtime.InteropServices;
using Dial.Ralneren.UnifiedLuminaireData;

namespace Dial.Ralneren.LuminaireDataTools
{
    /// <summary>
    /// Hands a product to the host (the ULD creator as the interop library names it).
    /// </summary>
    [ComImport, Guid("6C1B2D40-8E0F-4F57-9A3E-1D0C7A52B201"), CoClass(typeof(ULDCreatorClass))]
    public interface ULDCreator
    {
        /// <summary>
        /// The product to hand over.
        /// </summary>
        IProduct Product { get; set; }

        /// <summary>
        /// Sends the product into the host's current project.
        /// </summary>
        void SendToProject();

        /// <summary>
        /// Sends the product into the host's user database.
        /// </summary>
        void SendToUserDatabase();

        /// <summary>
        /// Saves the product into the host's database of the manufacturer.
        /// </summary>
        /// <param name="manufacturer">The manufacturer whose database takes the product.</param>
        /// <param name="groupID">Group in the database (not used by the stand-in).</param>
        /// <param name="options">Options (not used by the stand-in).</param>
        void SaveToDatabase(string manufacturer, int groupID, int options);

        /// <summary>
        /// Saves the product to a ULD file.
        /// </summary>
        void SaveULD(string fileName);
    }

    /// <summary>
    /// The ULD creator: products arrive as "&lt;ArticleID&gt;.uld" in the stand-in host's folders.
    /// </summary>
    public class ULDCreatorClass : ULDCreator
    {
        private IProduct m_Product;

        public IProduct Product
        {
            get { return m_Product; }
            set { m_Product = value; }
        }

        public void SendToProject()
        {
            SaveInto(HostFolders.Project);
        }

        public void SendToUserDatabase()
        {
            SaveInto(HostFolders.UserDatabase);
        }

        public void SaveToDatabase(string manufacturer, int groupID, int options)
        {
            SaveInto(Path.Combine(HostFolders.Database, manufacturer));
        }

        public void SaveULD(string fileName)
        {
            ((ProductClass)m_Product).Save(fileName);
        }

        private void SaveInto(string folder)
        {
            SaveULD(Path.Combine(folder, ((IProduct5)m_Product).ArticleID + ".uld"));
        }
    }
}
