/*
 * Describes one multi-valued field, named from a product part and a search category, together with
 * its delimiter and a limit on how many items get printed. CanBePrinted treats a MaxItems of zero
 * or less as no limit. Otherwise it compares PrintedItems against MaxItems: with MaxItems 3,
 * printing is allowed only while PrintedItems is 0, 1 or 2. Equality compares only the
 * "Part_Category" field name and ignores the delimiter and the counts.
 */
using System;

namespace SearchTableWorks
{
    public class MultiValueInformation : IEquatable<MultiValueInformation>
    {
        public ProductParts ProductPart { get; private set; }
        public SearchCategories SearchCategory { get; private set; }
        public string Delimiter { get; set; }
        public int MaxItems { get; set; }
        public int PrintedItems { get; set; }
        public bool CanBePrinted
        {
            get { return ((MaxItems <= 0) || (PrintedItems < MaxItems)); }
        }
        public MultiValueInformation(ProductParts productPart, SearchCategories searchCategory, string delimiter, int maxPrintedItems)
        {
            ProductPart = productPart;
            SearchCategory = searchCategory;
            Delimiter = delimiter;
            MaxItems = maxPrintedItems;
        }
        /// <summary>
        /// Leaves MaxItems at 0, which CanBePrinted treats as unlimited.
        /// </summary>
        public MultiValueInformation(ProductParts productPart, SearchCategories searchCategory, string delimiter)
        {
            ProductPart = productPart;
            SearchCategory = searchCategory;
            Delimiter = delimiter;
            MaxItems = 0;
        }
        public string GetFieldName()
        {
            return string.Format("{0}_{1}", ProductPart, SearchCategory);
        }

        public bool Equals(MultiValueInformation other)
        {
            return (other != null) && string.Equals(GetFieldName(), other.GetFieldName());
        }
    }
}
