/*
 * Node of type GeometryCombiOptionals that holds a list of optional GeometryCombi entries.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    [Serializable()]
    public class GeometryCombiOptional : BasicFilesObject
    {
        // Optional Geometry Combis for the luminaire
        List<GeometryCombi> m_OptionalGeometryCombis = new List<GeometryCombi>();

        public List<GeometryCombi> GeometryCombis
        {
            get { return m_OptionalGeometryCombis; }
            // Replaces the list reference itself, and a null value is stored as given.
            set { m_OptionalGeometryCombis = value; }
        }

        public GeometryCombiOptional()
        {
            NodeType = (int)Structure.NodeTypes.GeometryCombiOptionals;
        }
    }
}
