using System.IO;
using System.Data;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.Text;

using SearchTableWorks;
using Structure;

namespace NewDatabaseSupport
{
    public class NewDbSupporter : IDisposable
    {
        private readonly string _dbPath;
        private readonly string _dbPass;
        private readonly Dictionary<string, Exception> _errors = new Dictionary<string, Exception>();

        public DBA Dba { get; private set; }

        //SL3-198
        public Structure.Article SelectedArticle { get; private set; }
        private readonly SearchTableManager _searchTableManager;
        private BuildSearchTableScreen _searchTableScreen;

        public Dictionary<string, Exception> Errors { get { return new Dictionary<string, Exception>(_errors); } }

        private NewDbSupporter(string dbPath, string dbPass, SearchTableProfile profile)
        {
            _dbPath = dbPath;
            _dbPass = dbPass;
            _searchTableManager = new SearchTableManager(dbPath, dbPass);
            _searchTableScreen = new BuildSearchTableScreen(profile, dbPath, dbPass);
            Dba = new DBA(dbPath);
        }

        public NewDbSupporter(string dbPath, string dbPass, string profilePath)
            : this(dbPath, dbPass, SearchTableProfile.CreateFromFile(profilePath)) { }

        public NewDbSupporter(string dbPath, string dbPass, Byte[] profile)
            : this(dbPath, dbPass, SearchTableProfile.CreateFromBinary(profile)) {}

        public void LoadProfile(SearchTableProfile profile)
        {
            if(_searchTableScreen != null)
            {
                _searchTableScreen.Dispose();
            }
            _searchTableScreen = new BuildSearchTableScreen(profile, _dbPath, _dbPass);
        }

        public void OpenCon()
        {
            if (Dba != null && Dba.State != ConnectionState.Open)
            {
                Dba.OpenDBConnection();
            }
        }

        public void CloseCon()
        {
            if (Dba.State == ConnectionState.Open)
            {
                Dba.CloseDBConnection();
            }
        }

        /// <summary>
        /// Checks Database version compatibility
        /// </summary>
        /// <returns>true if database version is compatible with the Dux version, else false</returns>
        public bool CheckDbVersion()
        {
            bool wasOpen = Dba.State == ConnectionState.Open;
            if (!wasOpen)
            {
                Dba.OpenDBConnection();
            }

            string status;
            bool isSupportedVersion;
            try
            {
                status = Dba.GetDatabaseStatus("DBStructure", false);
                var dbVer = new Version(status);
                var reqVersion = new Version(DBA.MinRequiredDBStructure);
                isSupportedVersion = dbVer.CompareTo(reqVersion) >= 0;
                
            }
            catch
            {
                isSupportedVersion = false;
            }
            finally
            {
                if(!wasOpen && Dba.State != ConnectionState.Closed)
                {
                    Dba.CloseDBConnection();
                }
            }
            return isSupportedVersion;
        }

        //SL3-198
        /// <summary>
        /// Loads the article from the database
        /// </summary>
        /// <returns>true, if the article was found in the database, else false</returns>
        public bool GetSelectedArticle(int artId, int langId)
        {
            bool wasOpen = (Dba.State == ConnectionState.Open);
            if (!wasOpen)
            {
                Dba.OpenDBConnection();
            }

            try
            {
                SelectedArticle = Dba.GetLuminaireUsingFileCache(artId, langId);
            }
            catch
            {
                SelectedArticle = null;
            }
            finally
            {
                if (!wasOpen)
                {
                    Dba.CloseDBConnection();
                }
            }
            return (SelectedArticle != null && 
                    !string.IsNullOrEmpty(SelectedArticle.InternalIdentifier));
        }
        
        /// <summary>
        /// Checks, if the given language is in the search table
        /// </summary>
        /// <param name="langId">the id of the language to check</param>
        /// <returns>true, if the language is in the search table, else false</returns>
        public bool IsLanguageInSearchTable(int langId)
        {
            return _searchTableManager != null && _searchTableManager.IsLangIdInSearchTable(langId);
        }

        public Structure.File GetFile(int fileId)
        {
            bool wasOpen = (Dba.State == ConnectionState.Open);
            if (!wasOpen)
            {
                Dba.OpenDBConnection();
            }
            var file = Dba.GetFile(fileId, true, false);
            if (!wasOpen)
            {
                Dba.CloseDBConnection();
            }
            return file;
        }

        /// <summary>
        /// Gets the image of the luminaire with the given id and language id
        /// </summary>
        /// <param name="artId">the id of the article for which the image shall be obtained</param>
        /// <param name="langId">the id of the language</param>
        /// <returns></returns>
        public Image GetProductImage(int artId, int langId)
        {
            if (SelectedArticle == null || SelectedArticle.ID != artId)
            {
                if (!GetSelectedArticle(artId, langId))
                {
                    return null;
                }
            }
            return SelectedArticle.Picture != null 
                ? Helper.Bytes2Image(SelectedArticle.Picture.BinaryContent) 
                : null;
        }

        public Image GetProductImageById(int picId, int langId)
        {
            Structure.File file = GetFile(picId);
            return file != null ? Helper.Bytes2Image(file.BinaryContent) : null;
        } 

        public Image GetProductLdc(int ldcId, int langId, int picWidth)
        {
            Structure.File file = GetFile(ldcId);
            return file != null ? Helper.GetLdcImage(file.BinaryContent, picWidth) : null;            
        }

        public Structure.File GetProductLdcFile(int ldcId, int langId)
        {
            return GetFile(ldcId);
        }

        /// <summary>
        /// Returns the description of the luminaire with the given id and language
        /// </summary>
        /// <param name="artId">the id of the luminaire for which the description shall be obtained</param>
        /// <param name="langId">the id of the language that shall be used to obtain the description</param>
        /// <returns>an empty string, if no description is found, else the product description</returns>
        /// <exception cref="System.ArgumentException">thrown, if the given language id is not valid</exception>
        public string GetProductDescription(int artId, int langId)
        {
            if (SelectedArticle == null || SelectedArticle.ID != artId)
            {
                if (!GetSelectedArticle(artId, langId))
                {
                    return String.Empty;
                }
            }
            
            string descr = SelectedArticle.GetDescription(langId);
            if (string.IsNullOrEmpty(descr))
            {
                // If there is no description for the given language language and country, try to get the default language as fallback.
                descr = SelectedArticle.GetDescription(0);
            }
            return descr;
        }

        /// <summary>
        /// Returns the description of the description with the given id and language
        /// </summary>
        /// <param name="descId">the id of the description</param>
        /// <param name="langId">the id of the language that shall be used to obtain the description</param>
        /// <returns>an empty string, if no description is found, else the product description</returns>
        /// <exception cref="System.ArgumentException">thrown, if the given language id is not valid</exception>
        public string GetProductDescriptionById(int descId, int langId)
        {
            bool wasOpen = (Dba.State == ConnectionState.Open);
            if (!wasOpen)
            {
                Dba.OpenDBConnection();
            }

            LanguageDependentInformation descrs = Dba.GetLanguageDependentInformation(descId, 0, false);
            if(descrs == null)
            {
                if (!wasOpen)
                {
                    Dba.CloseDBConnection();
                }
                return string.Empty;
            }

            string desc = descrs.GetContent(langId);
            if (string.IsNullOrEmpty(desc))
            {
                // If there is no description for the given language language and country, try to get the default language as fallback.
                desc = descrs.GetContent(0);
            }

            if (!wasOpen)
            {
                Dba.CloseDBConnection();
            }
            return desc;
        }

        /// <summary>
        /// Sends the luminaire with the given luminaire id to the ralneren
        /// </summary>
        /// <param name="artId">the luminaire id</param>
        /// <param name="toProject">false, if the luminaire shall be send to the user database,
        /// true if it shall be sent to the project</param>
        /// <returns>true, if the luminaire was found and successfully sent to the ralneren, else false</returns>
        /// <exception cref="System.ArgumentException">thrown, if the given language id is not valid</exception>
        public bool SendSelectedArticleToRalneren(int artId, int langId, bool toProject)
        {
            if (SelectedArticle == null || SelectedArticle.ID != artId)
            {
                if (!GetSelectedArticle(artId, langId))
                {
                    return false;
                }
            }

            if (!toProject)
            {
                ULDEngine.CreateULDAndSendToUserDatabase(SelectedArticle);
            }
            else
            {
                ULDEngine.CreateULDAndSendToProject(SelectedArticle);
            }
            return true;
        }        

        /// <summary>
        /// Builds the search table with the given profile
        /// </summary>
        /// <param name="overrideExisting">if true, the profile is recreated for each fetched article and all existing profiles are erased</param>
        /// <param name="alwaysRefill">if true, the table is filled even when it already exists</param>
        /// <returns>true, if the table already exists or was built, else false</returns>
        public bool CheckAndBuildSearchTable(bool overrideExisting, bool alwaysRefill)
        {
            _searchTableScreen.OverrideExisting = overrideExisting;
            _searchTableScreen.AlwaysRefill = alwaysRefill;
            if (!overrideExisting && !alwaysRefill && _searchTableManager.DoesTableExist("SearchTable"))
            {
                return true;
            }

            return _searchTableScreen.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        public DataTable GetDataBaseSearchTable(int langId)
        {
            return _searchTableManager.GetSearchTableFromDb(langId);
        }

        /// <summary>
        /// Creates a data table with the given langId, the luminaire ids and the parts/cats
        /// </summary>
        /// <param name="langId">the language id</param>
        /// <param name="artIds">the luminaire ids to return</param>
        /// <param name="infoList">the data to get from the database</param>
        /// <returns>the created data table</returns>
        /// <exception cref="System.ArgumentNullException">thrown, if the given langId is not valid</exception>
        public DataTable GetResultTable(int langId, List<int> artIds, List<KeyValuePair<ProductParts, SearchCategories>> infoList)
        {
            DataTable table;
            _searchTableManager.GetArticleInfoTable(langId, out table, artIds, false, infoList);
            return table;
        }

        /// <summary>
        /// Creates a data table with the given langId, the luminaire ids and the parts/cats
        /// </summary>
        /// <param name="langId">the language id</param>
        /// <param name="artIds">the luminaire ids to return</param>
        /// <param name="infoList">the data to get from the database</param>
        /// <returns>the created data table</returns>
        /// <exception cref="System.ArgumentNullException">thrown, if the given langId is not valid</exception>
        public DataTable GetResultTable(int langId, List<int> artIds, List<KeyValuePair<int, int>> infoList)
        {
            List<KeyValuePair<ProductParts, SearchCategories>> list = new List<KeyValuePair<ProductParts, SearchCategories>>();
            foreach (KeyValuePair<int, int> pair in infoList)
            {
                list.Add(new KeyValuePair<ProductParts, SearchCategories>((ProductParts)pair.Key, (SearchCategories)pair.Value));
            }
            return GetResultTable(langId, artIds, list);
        }

        private static List<string> ConvertColumnsToNew(string[] columns)
        {
            List<string> newCols = new List<string>();
            for (int i = 0; i < columns.Length; i++)
            {
                newCols.Add(ConvertColumnToNew(columns[i]));
            }
            return newCols;
        }

        public static List<KeyValuePair<int, int>> ColumnsToEnumList(string columns, string delimiter)
        {
            string[] cols = columns.Split(new []{delimiter}, StringSplitOptions.RemoveEmptyEntries);
            List<string> newColumns = ConvertColumnsToNew(cols);
            List<KeyValuePair<int, int>> colList = new List<KeyValuePair<int, int>>();
            foreach (string col in newColumns)
            {
                switch (col.ToLower())
                {
                    case "articlenodeid":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.ID));
                        break;
                    case "article_name":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.Name));
                        break;
                    case "article_number":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.Number));
                        break;
                    case "group2_name":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Group2, (int)SearchCategories.Name));
                        break;
                    case "group1_name":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Group1, (int)SearchCategories.Name));
                        break;
                    case "lamp_flux":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Lamp, (int)SearchCategories.Flux));
                        break;
                    case "lamp_name":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Lamp, (int)SearchCategories.Name));
                        break;
                    case "article_mountingtype":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.MountingType));
                        break;
                    case "article_dcmountingtype":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.DCMountingType));
                        break;
                    case "equipment_nrlamps":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Equipment, (int)SearchCategories.NrLamps));
                        break;
                    case "article_description":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.DescriptionText));
                        break;
                    case "article_descriptionid":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.DescriptionId));
                        break;
                    case "article_ldc":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.LDC));
                        break;
                    case "article_picture":
                        colList.Add(new KeyValuePair<int, int>((int)ProductParts.Article, (int)SearchCategories.Picture));
                        break;
                    default:
                        throw new Exception(string.Format("Can not convert part or category string: {0}!", col));
                }
            }
            return colList;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            if (_searchTableScreen != null)
            {
                _searchTableScreen.Dispose();
            }
            if (_searchTableManager != null)
            {
                _searchTableManager.Dispose();
            }
        }

        /// <summary>
        /// Converts old column names (previous to 1.7.0) to the new ones in the search table 2.0
        /// </summary>
        /// <param name="column">the column to convert</param>
        /// <returns>the new column name in the form of part_category</returns>
        /// <exception cref="System.Exception">thrown, if the column name could not be converted</exception>
        private static String ConvertColumnToNew(string column)
        {
            switch (column.ToLower().Trim())
            {
                //ID or ArticleNodeId
                case "articleid":
                case "producttext.articleid":
                case "producttext.articleid as articleid":
                    return "ArticleNodeId";

                //Article name
                case "articlename":
                case "producttext.articlename":
                    return "Article_Name";

                //Order number
                case "articleno":
                case "producttext.articleno":
                case "orderno":
                case "producttext.orderno":
                    return "Article_Number";

                //assortment name
                case "assortment":
                case "assortment.text":
                case "assortmenttext":
                case "assortment.text as assortmenttext":
                    return "Group2_Name";

                //family name
                case "family":
                case "family.text":
                case "familytext":
                case "family.text as familytext":
                    return "Group1_Name";

                //Lamp flux
                case "flux":
                case "lampdata.flux":
                    return "Lamp_Flux";

                //Lamp name
                case "lampname":
                case "lampname.text":
                case "lampnametext":
                case "lampname.text as lampnametext":
                    return "Lamp_Name";

                //Mounting type
                case "mountingtype":
                case "mountingtype.text":
                case "mountingtypetext":
                case "mountingtype.text as mountingtext":
                    return "Article_Mountingtype";

                //DC Mounting type
                case "article_dcmountingtype":
                    return "Article_DCMountingtype";

                //Number of lamps
                case "nrlamps":
                case "nolamps":
                case "equipment.nrlamps":
                    return "Equipment_NrLamps";

                //Article description
                case "article_description":
                    return "Article_Description";

                //Article description id
                case "article_descriptionid":
                    return "Article_DescriptionId";

                //Article LDC id
                case "article_ldc":
                    return "Article_LDC";

                //Article picture id
                case "article_picture":
                    return "Article_Picture";

                default:
                    throw new Exception("Can not convert criterion: " + column + "!");
            }
        }

        public static string GetFileVersion(String path)
        {
            var file = new FileInfo(path);
            if(! file.Exists)
            {
                return string.Empty;
            }

            var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            return info.FileVersion ?? string.Empty;
        }

        private static byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            return enc.GetBytes(str);
        } 
    }
}
