// Stand-in for System.Data.OleDb.OleDbSchemaGuid: Mono's System.Data gives every schema the empty Guid,
// so the schema rowsets the code asks for could not be told apart. These are the OLE DB values.
using System;

namespace System.Data.OleDb
{
    /// <summary>
    /// The OLE DB schema rowsets asked of <see cref="OleDbConnection.GetOleDbSchemaTable"/>.
    /// </summary>
    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Columns = new Guid(0xc8b52214, 0x5cf3, 0x11ce, 0xad, 0xe5, 0x00, 0xaa, 0x00, 0x44, 0x77, 0x3d);
        public static readonly Guid Procedures = new Guid(0xc8b52224, 0x5cf3, 0x11ce, 0xad, 0xe5, 0x00, 0xaa, 0x00, 0x44, 0x77, 0x3d);
        public static readonly Guid Tables = new Guid(0xc8b52229, 0x5cf3, 0x11ce, 0xad, 0xe5, 0x00, 0xaa, 0x00, 0x44, 0x77, 0x3d);
        public static readonly Guid Foreign_Keys = new Guid(0xc8b522c4, 0x5cf3, 0x11ce, 0xad, 0xe5, 0x00, 0xaa, 0x00, 0x44, 0x77, 0x3d);
        public static readonly Guid Primary_Keys = new Guid(0xc8b522c5, 0x5cf3, 0x11ce, 0xad, 0xe5, 0x00, 0xaa, 0x00, 0x44, 0x77, 0x3d);
    }
}
