// Stand-in for the Ralneren host's COM API (Dial.Ralneren.UnifiedLuminaireData):
// a data item keeps the light-emitting objects it is given.
using System.Collections.Generic;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A data item of a product: one geometry with its light-emitting objects.
    /// </summary>
    public interface IDataItem
    {
        /// <summary>
        /// Adds a light-emitting object to the data item.
        /// </summary>
        void AddLightEmittingObj(LightEmittingObj lightEmittingObj);

        /// <summary>
        /// The light-emitting object at the index.
        /// </summary>
        LightEmittingObj get_LightEmittingObj(int index);
    }

    /// <summary>
    /// The data item.
    /// </summary>
    public class DataItemClass : IDataItem
    {
        private List<LightEmittingObj> m_LightEmittingObjs = new List<LightEmittingObj>();

        /// <summary>
        /// The light-emitting objects, in the order they were added.
        /// </summary>
        internal List<LightEmittingObj> LightEmittingObjs
        {
            get { return m_LightEmittingObjs; }
        }

        public void AddLightEmittingObj(LightEmittingObj lightEmittingObj)
        {
            m_LightEmittingObjs.Add(lightEmittingObj);
        }

        public LightEmittingObj get_LightEmittingObj(int index)
        {
            return m_LightEmittingObjs[index];
        }
    }
}
