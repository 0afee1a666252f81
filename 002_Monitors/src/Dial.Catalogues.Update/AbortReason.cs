/*
 * Lists the reasons an abort can be reported, with Unknown as the zero default.
 */
using System;

namespace Dial.Catalogues.Update
{
    #region AbortReson

    public enum AbortReason
    {
        Unknown = 0,
        Error,
        Exception,
        UpdateCriterion,
        UserAbort
    }
    #endregion
}
