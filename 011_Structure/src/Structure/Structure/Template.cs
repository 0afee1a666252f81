/*
 * Represents a template node that owns a list of sub nodes and keeps its internal name as a
 * dial-defined InternalName entry in the inherited m_Infos list.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    public class Template :BasicObject
    {
        private List<Node> m_SubNodes = new List<Node>();
        public List<Node> SubNodes
        {
            get { return m_SubNodes; }
            set { m_SubNodes = value; }
        }
        public string InternalName
        {
            // Returns the content of the first dial-defined InternalName info, or an empty string
            // when there is none.
            get
            {
                string ret = String.Empty;
                foreach (Information i in m_Infos)
                {
                    if (i.InformationTypeID == (int)InfoTypes.InternalName
                        && i.DialDefined == 1)
                    {
                        ret = i.Content;
                        break;
                    }
                }
                return ret;
            }
            set
            {
                // A new Information is built on every set but only added when no InternalName
                // entry exists, then with ID -1 and DialDefined 1 so the getter finds it; an
                // existing entry is updated in place instead.
                Information info = new Information();
                bool found = false;
                foreach (Information i in m_Infos)
                {
                    if (i.InformationTypeID == (int)InfoTypes.InternalName
                        && i.DialDefined == 1)
                    {
                        i.Content = value;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    info.Content = value;
                    info.ID = -1;
                    info.DialDefined = 1;
                    info.InformationTypeID = (int)InfoTypes.InternalName;
                    this.m_Infos.Add(info);
                }
            }
        }
        public Template():base()
        {
            // Marks the node as a Template; the sub node list starts empty.
            this.NodeType = (int)NodeTypes.Template;
        }

    }
}
