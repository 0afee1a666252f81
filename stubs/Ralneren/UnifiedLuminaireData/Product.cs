// Stand-in for the Ralneren host's COM API (Dial.Ralneren.UnifiedLuminaireData):
// a product (ULD) keeps the data items, light-emitting objects and photometry it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A product: a luminaire made of data items.
    /// </summary>
    public interface IProduct
    {
        /// <summary>
        /// Adds a data item to the product.
        /// </summary>
        void AddDataItem(IDataItem dataItem);

        /// <summary>
        /// The data item at the index.
        /// </summary>
        IDataItem get_DataItem(int index);

        /// <summary>
        /// Loads a photometry file (its bytes) into the product: one data item with one light-emitting object.
        /// </summary>
        void LoadFromSafearray(ref object data);
    }

    /// <summary>
    /// A product that carries the article id of the catalogue.
    /// </summary>
    public interface IProduct5 : IProduct
    {
        /// <summary>
        /// The catalogue's article id.
        /// </summary>
        int ArticleID { get; set; }
    }

    /// <summary>
    /// The product as the interop library names it.
    /// </summary>
    [ComImport, Guid("6C1B2D40-8E0F-4F57-9A3E-1D0C7A52B101"), CoClass(typeof(ProductClass))]
    public interface Product : IProduct5
    {
    }

    /// <summary>
    /// The product.
    /// </summary>
    public class ProductClass : Product
    {
        #region Fields
        private List<IDataItem> m_DataItems = new List<IDataItem>();
        private int m_ArticleID;
        #endregion

        #region IProduct5
        public int ArticleID
        {
            get { return m_ArticleID; }
            set { m_ArticleID = value; }
        }

        public void AddDataItem(IDataItem dataItem)
        {
            m_DataItems.Add(dataItem);
        }

        public IDataItem get_DataItem(int index)
        {
            return m_DataItems[index];
        }

        public void LoadFromSafearray(ref object data)
        {
            LightEmittingObj lightEmittingObj = new LightEmittingObjClass();
            lightEmittingObj.LoadFromSafearray(ref data);
            IDataItem dataItem = new DataItemClass();
            dataItem.AddLightEmittingObj(lightEmittingObj);
            m_DataItems.Clear();
            m_DataItems.Add(dataItem);
        }
        #endregion

        #region Saving
        /// <summary>
        /// Writes the product to a ULD file: its article id, its data items and their light-emitting objects,
        /// each with its photometry (Base64 of the photometry file).
        /// </summary>
        /// <param name="fileName">The file to write.</param>
        internal void Save(string fileName)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(folder);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartElement("Product");
                writer.WriteAttributeString("ArticleID", m_ArticleID.ToString());
                foreach (IDataItem dataItem in m_DataItems)
                {
                    writer.WriteStartElement("DataItem");
                    foreach (LightEmittingObj lightEmittingObj in ((DataItemClass)dataItem).LightEmittingObjs)
                    {
                        writer.WriteStartElement("LightEmittingObj");
                        writer.WriteElementString("Photometry", Convert.ToBase64String((byte[])lightEmittingObj.SaveAsSafearray(0)));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
