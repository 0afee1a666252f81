// Usings

namespace SearchTableWorks
{
    public static class StructureCacheSettings
    {
        /// <summary>
        /// Defaults: catalogue cache on, CacheIfEmptyLimitElseWeaken for both articles and items,
        /// and every limit at long.MaxValue.
        /// </summary>
        static StructureCacheSettings()
        {
            UseCatalogueCache = true;
            ArticleCacheStrategy = Structure.DBA.CacheStrategy.CacheIfEmptyLimitElseWeaken;
            ItemCacheStrategy = Structure.DBA.CacheStrategy.CacheIfEmptyLimitElseWeaken;
            ItemCacheLimit = long.MaxValue;
            ArticleCacheLimit = long.MaxValue;
            FileCacheLimit = long.MaxValue;
        }

        public static bool UseCatalogueCache { get; set; }

        public static Structure.DBA.CacheStrategy ArticleCacheStrategy { get; set; }

        public static Structure.DBA.CacheStrategy ItemCacheStrategy { get; set; }

        public static long ItemCacheLimit { get; set; }

        public static long ArticleCacheLimit { get; set; }

        public static long FileCacheLimit { get; set; }

        /// <summary>
        /// Copies the current static values onto dba at call time, so later changes here do not
        /// reach it. FileCacheLimit goes to a static member of Structure.DBA, so it is shared by
        /// every DBA instance, not just dba.
        /// </summary>
        public static void SetDbaCache(Structure.DBA dba)
        {
            dba.UseCatalogueCache = UseCatalogueCache;
            dba.ArticleCacheStrategy = ArticleCacheStrategy;
            dba.ItemCacheStrategy = ItemCacheStrategy;
            dba.ItemCacheLimit = ItemCacheLimit;
            dba.ArticleCacheLimit = ArticleCacheLimit;
            Structure.DBA.FileCacheLimit = FileCacheLimit;
        }
    }
}
