using System;
using System.Collections.Generic;
using Dial.Ralneren.UnifiedLuminaireData;

namespace Structure
{
    public static partial class ULDEngine
    {
        /// <summary>
        /// Builds the Ralneren product (ULD) of an article: a data item for each of the article's data items,
        /// holding a light-emitting object with its photometry for each of their LEOs; the product carries
        /// the article's id.
        /// </summary>
        /// <param name="luminaire">The article</param>
        /// <returns>The product</returns>
        /// <exception cref="ArgumentException">The article has no data item, or a LEO has no photometry</exception>
        public static IProduct CreateComplexULD(Article luminaire)
        {
            List<DataItem> dataItems = GetDataItems(luminaire);
            if (dataItems.Count == 0)
            {
                throw new ArgumentException("No DataItem found");
            }

            IProduct product = new ProductClass();
            ((IProduct5)product).ArticleID = luminaire.ID;

            dataItems.Sort();
            foreach (DataItem dataItem in dataItems)
            {
                IDataItem uldDataItem = new DataItemClass();
                dataItem.LEOList.Sort();
                foreach (LEO leo in dataItem.LEOList)
                {
                    File photometry = GetLEOPhotometry(leo);
                    if (photometry == null || photometry.BinaryContent == null)
                    {
                        throw new ArgumentException(leo.LightEmittingSurface != null ? "No photometry found for LEO " + leo.LightEmittingSurface.ID : "No photometry found for LEO");
                    }

                    LightEmittingObj uldLeo = new LightEmittingObjClass();
                    object content = photometry.BinaryContent;
                    uldLeo.LoadFromSafearray(ref content);
                    uldDataItem.AddLightEmittingObj(uldLeo);
                }
                product.AddDataItem(uldDataItem);
            }

            return product;
        }

        /// <summary>
        /// Gets the photometry of a LEO: the LDC of its light emitting surface, else the one of its module,
        /// its equipment or its lamp
        /// </summary>
        private static File GetLEOPhotometry(LEO leo)
        {
            if (leo.LightEmittingSurface != null && leo.LightEmittingSurface.LDC != null)
            {
                return leo.LightEmittingSurface.LDC;
            }

            LampData lampData = leo.LampData;
            if (lampData == null && leo.LampDataOptionals.Count > 0)
            {
                lampData = leo.LampDataOptionals[0];
            }
            if (lampData == null)
            {
                return null;
            }
            if (lampData.Module != null)
            {
                return GetModuleLDC(lampData.Module);
            }
            if (lampData.Equip != null && lampData.Equip.PhotometryFile != null)
            {
                return lampData.Equip.PhotometryFile;
            }
            if (lampData.Lamp != null)
            {
                return lampData.Lamp.PhotometryFile;
            }
            return null;
        }
    }
}
