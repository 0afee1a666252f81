/*
 * Names the lifecycle stages of a catalogue, from Starting through Closed.
 */
namespace Dial.Catalogues.Update
{
    #region CatalogueStatus
    public enum CatalogueStatus
    {
        /// <summary>
        /// First member, so it is the zero default of an unset status.
        /// </summary>
        Unknown,
        Starting,
        Started,
        Closing,
        Closed
    }
    #endregion
}
