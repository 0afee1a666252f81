/*
 * Internal interface whose implementers must expose a settable list of BasicObject parents.
 */
using System.Collections.Generic;

namespace Structure
{
    internal interface INode
    {
        #region Properties
        List<BasicObject> Parents { get; set; }
        #endregion  // Properties
    }
}
