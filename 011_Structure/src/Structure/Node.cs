using System;


namespace Structure
{
   /// <summary>
   /// Represents a node in general.
   /// </summary>
   [Serializable]
   public class Node
   {
      /// <summary>
      /// Member variable for the ID of the node
      /// </summary>
      private int m_Id;

      /// <summary>
      /// Gets or sets the id of the node
      /// </summary>
      public int Id
      {
         get { return m_Id; }
         set { m_Id = value; }
      }

      /// <summary>
      /// Member variable for the type of the node
      /// </summary>
      private NodeTypes m_Type;

      /// <summary>
      /// Gets or sets the type of the node
      /// </summary>
      public NodeTypes Type
      {
         get { return m_Type; }
         set { m_Type = value; }
      }

      /// <summary>
      /// Member variable for the sub type of the node
      /// </summary>
      private NodeSubTypes m_SubType;

      /// <summary>
      /// Gtes or sets the sub type of the node
      /// </summary>
      public NodeSubTypes SubType
      {
         get { return m_SubType; }
         set { m_SubType = value; }
      }

      /// <summary>
      /// Default constructor for a node
      /// </summary>
      /// <param name="id">The ID of the node</param>
      /// <param name="type">The type of the node</param>
      /// <param name="subType">The sub type of the node</param>
      public Node(int id, NodeTypes type, NodeSubTypes subType)
      {
         m_Id = id;
         m_Type = type;
         m_SubType = subType;
      }
   }
}
