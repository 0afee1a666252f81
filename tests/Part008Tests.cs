using System;
using System.Collections.Generic;
using NewDatabaseSupport;
using SearchTableWorks;
using Xunit;

namespace Tests
{
    public class Part008Tests
    {
        [Fact]
        public void OldColumnNamesBecomePartsAndCategories()
        {
            List<KeyValuePair<int, int>> columns = NewDbSupporter.ColumnsToEnumList("ProductText.ArticleID;ArticleNo;Family.Text;LampData.Flux;NoLamps;Article_DescriptionId", ";");
            Assert.Equal(new[]
            {
                new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.ID),
                new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.Number),
                new KeyValuePair<int, int>((int)ProductParts.Group1, (int)SearchCategories.Name),
                new KeyValuePair<int, int>((int)ProductParts.Lamp, (int)SearchCategories.Flux),
                new KeyValuePair<int, int>((int)ProductParts.Equipment, (int)SearchCategories.NrLamps),
                new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.DescriptionId),
            }, columns);

            Exception unknown = Assert.Throws<Exception>(() => NewDbSupporter.ColumnsToEnumList("ArticleName;Colour", ";"));
            Assert.Contains("Colour", unknown.Message);
        }
    }
}
