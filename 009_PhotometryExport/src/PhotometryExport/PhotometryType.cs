/*
 * Names the photometry formats an export can target, plus NONE.
 */
using System.Windows.Forms;

using Dial.Ralneren.UnifiedLuminaireData;

namespace PhotometryExport
{
 public enum PhotometryType{ LDT, IES, TM14, LTLI, NONE}
}
