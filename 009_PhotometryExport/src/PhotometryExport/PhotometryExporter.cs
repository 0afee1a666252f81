/*
 * Exports luminaire photometry files for a list of articles read from a database. Each source
 * light distribution file is rewritten as LDT or IES, or copied in its own format, with the
 * article's header data, dimensions and lamp lines. ExportPhotometries drives the work: it loads
 * each article and its data items through DBA and ULDEngine, and FillValues gathers dimensions and
 * sorts lamps into plain, own-LDC and own-equipment-LDC lists per light emitting object.
 * WritePhotometricFile then detects the source format with TestPhotometry, converts it where
 * needed and hands the text to WritePhotometryToLDT or WritePhotometryToIES, which patch fixed
 * header lines and the lamp block before saving. The static _multiplierFactor is set just before
 * each write and read by ConvertToIES, and the static _fileCount counts successful writes of the
 * current export. Failures inside the per-object write step are recorded in an error dictionary
 * keyed by message or file name.
 */
namespace PhotometryExport
{
    using Dial.Ralneren.UnifiedLuminaireData;
    using Structure;

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;

    using File = Structure.File;
    using Module = Structure.Module;

    /// <summary>
    /// Holds one DBA connection, the last looked-up article and the errors of the last export.
    /// Callers may open the connection themselves with OpenCon, or let each method open and close
    /// it for its own duration.
    /// </summary>
    public class PhotometryExporter
    {
        #region Constants and Fields

        /// <summary>
        /// Keys of the values dictionary built by FillValues; every key is created there with 0, so
        /// WritePhotometricFile can index all of them without a missing-key failure.
        /// </summary>
        private const string TextLeoLength = "leoLength";

        private const string TextLeoWidth = "leoWidth";

        private const string TextCaseLength = "caseLength";

        private const string TextCaseWidth = "caseWidth";

        private const string TextCaseHeight = "caseHeight";

        private const string TextC0 = "c0";

        private const string TextC90 = "c90";

        private const string TextC180 = "c180";

        private const string TextC270 = "c270";

        private const string ConstIsRound = "isRound";

        /// <summary>
        /// Flux scale for the file being written: lamp flux / 1000, in some branches times the lamp
        /// count. It is set just before a WritePhotometricFile call and reset to 0 right after, and
        /// ConvertToIES passes it to the converter. Being static, one value is shared by all
        /// instances.
        /// </summary>
        private static double _multiplierFactor;

        /// <summary>
        /// Number of files written by the current ExportPhotometries call; reset to 0 at its start
        /// and returned at its end. Being static, one count is shared by all instances.
        /// </summary>
        private static int _fileCount;

        /// <summary>
        /// Errors of the last export, keyed by a message or by a target file name; through AddError
        /// a key keeps only its first exception.
        /// </summary>
        private readonly Dictionary<string, Exception> _errors = new Dictionary<string, Exception>();

        /// <summary>
        ///     Path to the database which should be used
        /// </summary>
        private readonly string _dbPath;

        /// <summary>
        ///     Handler class to access database
        /// </summary>
        private readonly DBA _databaseAccess;

        #endregion

        /// <summary>
        /// Path to the database which is used
        /// </summary>
        public string DbPath
            => this._dbPath;

        /// <summary>
        ///     The Article found by id
        /// </summary>
        public Article SelectedArticle { get; private set; }

        /// <summary>
        /// All errors happened (didn't all export)
        /// </summary>
        public Dictionary<string, Exception> Errors => new Dictionary<string, Exception>(this._errors);

        /// <summary>
        /// Last error happened
        /// </summary>
        public Exception LastException { get; private set; }

        /// <summary>
        /// Only stores the path and creates the DBA; no connection is opened until OpenCon or a
        /// method that opens one for itself.
        /// </summary>
        public PhotometryExporter(string dbPath)
        {
            this._dbPath = dbPath;
            this._databaseAccess = new DBA(dbPath);
        }

        /// <summary>
        /// Opens the connection unless it is already open. ExportPhotometries calls this and
        /// CloseCon around its run, and the per-call methods below skip their own open and close
        /// when they find the connection open.
        /// </summary>
        public void OpenCon()
        {
            if (this._databaseAccess != null && this._databaseAccess.State != ConnectionState.Open)
            {
                this._databaseAccess.OpenDBConnection();
            }
        }

        /// <summary>
        /// Closes only an open connection, so calling it twice, or without OpenCon, does nothing.
        /// </summary>
        public void CloseCon()
        {
            if (this._databaseAccess.State == ConnectionState.Open)
            {
                this._databaseAccess.CloseDBConnection();
            }
        }


        /// <summary>
        /// Checks the version of the database.
        /// </summary>
        /// <returns>
        /// True if it's a compatible DB-Version
        /// </returns>
        public bool CheckDbVersion()
        {
            // Remembers whether the caller already had the connection open, so the finally block
            // closes only a connection this method opened itself.
            bool wasOpen = this._databaseAccess.State == ConnectionState.Open;
            if (!wasOpen)
            {
                this._databaseAccess.OpenDBConnection();
            }

            bool result;
            try
            {
                // Grab Datatable with Specific Database Structure
                string dbver = this._databaseAccess.GetDatabaseStatus("DBStructure", false);
                // Both strings are parsed as System.Version and compared component by component.
                // For example, a stored 3.10 against a required 3.2 counts as newer, because 10 >
                // 2 numerically. An unparsable status string throws and becomes false in the catch
                // below.
                Version databaseVersion = new Version(dbver);
                Version requiredVersion = new Version(DBA.MinRequiredDBStructure);
                // Compatible means the stored structure version equals or exceeds
                // DBA.MinRequiredDBStructure.
                result = databaseVersion.CompareTo(requiredVersion) >= 0;
            }
            catch
            {
                // All errors equals "wrong"
                result = false;
            }
            finally
            {
                // Close Connection if currently opened
                if (!wasOpen && this._databaseAccess.State != ConnectionState.Closed)
                {
                    this._databaseAccess.CloseDBConnection();
                }
            }

            return result;
        }

        /// <summary>
        /// Loads an article through the file cache into SelectedArticle and reports whether it is
        /// usable. Any exception sets SelectedArticle to null, so a failed lookup also discards the
        /// article selected before.
        /// </summary>
        public bool GetSelectedArticle(int artId, int langId)
        {
            bool wasOpen = this._databaseAccess.State == ConnectionState.Open;
            if (!wasOpen)
            {
                this._databaseAccess.OpenDBConnection();
            }

            try
            {
                this.SelectedArticle = this._databaseAccess.GetLuminaireUsingFileCache(artId, langId);
            }
            catch
            {
                this.SelectedArticle = null;
            }
            finally
            {
                if (!wasOpen)
                {
                    this._databaseAccess.CloseDBConnection();
                }
            }

            // An article counts as found only with a non-empty InternalIdentifier; SelectedArticle
            // still keeps an article that fails this test.
            return this.SelectedArticle != null && !string.IsNullOrEmpty(this.SelectedArticle.InternalIdentifier);
        }

        /// <summary>
        /// Opens the connection for the single GetFile call only when the caller has not opened it
        /// already, and closes it again in that case.
        /// </summary>
        public File GetFile(int fileId)
        {
            bool wasOpen = this._databaseAccess.State == ConnectionState.Open;
            if (!wasOpen)
            {
                this._databaseAccess.OpenDBConnection();
            }

            var result = this._databaseAccess.GetFile(fileId, true);
            if (!wasOpen)
            {
                this._databaseAccess.CloseDBConnection();
            }

            return result;
        }

        /// <summary>
        /// Helper function to test file validity
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        private static PhotometryType TestPhotometry(File f)
        {
            // Sniffs the format from the first lines of the content decoded as ASCII, in a fixed
            // order: IESNA prefix, CIBSE prefix, the LDT shape test, then LTLI. A null file yields
            // NONE.
            if (f == null)
            {
                return PhotometryType.NONE;
            }

            var encoding = new ASCIIEncoding();
            string s = encoding.GetString(f.BinaryContent);
            // Carriage returns are stripped so CRLF and LF files split into the same lines.
            string test = s.Replace("\r", string.Empty);
            string[] data = test.Split(new[] { "\n" }, StringSplitOptions.None);

            if (data.Length > 0)
            {
                // The prefix tests ignore case, so a first line such as iesna:lm-63-2002 also
                // counts as IES.
                if (data[0].ToUpper().StartsWith("IESNA"))
                {
                    return PhotometryType.IES;
                }

                if (data[0].ToUpper().StartsWith("CIBSE"))
                {
                    return PhotometryType.TM14;
                }

                // LDT is recognised by shape: the first line is not an integer and the third line
                // is an integer from 0 to 4. For example, first line 'Maker X' with third line '1'
                // gives LDT. This test runs before the LTLI check, so content with LTLI on its
                // first line and such a third line is reported as LDT.
                if (!int.TryParse(data[0], out int tmpInt))
                {
                    if (data.Length > 2)
                    {
                        if (int.TryParse(data[2], out tmpInt) && tmpInt >= 0 && tmpInt <= 4)
                        {
                            return PhotometryType.LDT;
                        }
                    }
                }

                if (data[0].Contains("LTLI"))
                {
                    return PhotometryType.LTLI;
                }
            }

            // Anything else, including empty content, is NONE; under output type NONE,
            // WritePhotometricFile then writes nothing for it and records an error.
            return PhotometryType.NONE;
        }

        /// <summary>
        /// Returns the stored file for the given id through GetFile.
        /// </summary>
        public File GetProductLdcFile(int ldcId, int langId)
        {
            File result = this.GetFile(ldcId);

            return result;
        }

        /// <summary>
        /// Returns GetDescription for the selected article
        /// </summary>
        /// <param name="artId"></param>
        /// <param name="langId"></param>
        /// <returns></returns>
        public string GetProductDescription(int artId, int langId)
        {
            // Reuses the cached article when it already has this id, otherwise reloads it. The
            // boolean result of GetSelectedArticle is not used here, only the null test that
            // follows.
            if (this.SelectedArticle == null || this.SelectedArticle.ID != artId)
            {
                this.GetSelectedArticle(artId, langId); // FileCache
            }

            if (this.SelectedArticle == null)
            {
                return string.Empty;
            }

            string description = this.SelectedArticle.GetDescription(langId);
            // Falls back to language 0 when the requested language has no text. For example, a
            // request for language 3 with only a language 0 entry returns that entry.
            if (string.IsNullOrEmpty(description))
            {
                description = this.SelectedArticle.GetDescription(0);
            }

            return description;
        }

        /// <summary>
        /// Looks up a language-dependent text by its own id rather than through an article.
        /// </summary>
        public string GetProductDescriptionById(int descId, int langId)
        {
            bool wasOpen = this._databaseAccess.State == ConnectionState.Open;
            if (!wasOpen)
            {
                this._databaseAccess.OpenDBConnection();
            }

            LanguageDependentInformation languageDependentInformation = this._databaseAccess.GetLanguageDependentInformation(descId, langId, false);
            if (languageDependentInformation == null)
            {
                return string.Empty;
            }

            // Same fallback to language 0 as GetProductDescription uses for articles.
            string description = languageDependentInformation.GetContent(langId);
            if (string.IsNullOrEmpty(description))
            {
                description = languageDependentInformation.GetContent(0);
            }

            if (!wasOpen)
            {
                this._databaseAccess.CloseDBConnection();
            }

            return description;
        }

        /// <summary>
        /// Hands an article to ULDEngine, loading it first unless SelectedArticle already has this
        /// id. Returns false when that load fails, and true once the ULDEngine call returns.
        /// </summary>
        public bool SendSelectedArticleToRalneren(int artId, int langId, bool toProject)
        {
            if (this.SelectedArticle == null || this.SelectedArticle.ID != artId)
            {
                if (!this.GetSelectedArticle(artId, langId))
                {
                    return false;
                }
            }

            // toProject picks the target: false sends to the user database, true to the project.
            if (!toProject)
            {
                ULDEngine.CreateULDAndSendToUserDatabase(this.SelectedArticle);
            }
            else
            {
                ULDEngine.CreateULDAndSendToProject(this.SelectedArticle);
            }

            return true;
        }

        /// <summary>
        /// Shorthand that keeps each source file's own format (PhotometryType.NONE) and does not
        /// rotate.
        /// </summary>
        public int ExportPhotometries(List<int> articleIds, int langId, string targetDir, string manufName)
        {
            return this.ExportPhotometries(articleIds, langId, targetDir, manufName, PhotometryType.NONE);
        }

        /// <summary>
        /// Shorthand with rotation off.
        /// </summary>
        public int ExportPhotometries(List<int> articleIds, int langId, string targetDir, string manufName, PhotometryType fileType)
        {
            return this.ExportPhotometries(articleIds, langId, targetDir, manufName, fileType, false);
        }

        /// <summary>
        /// Writes photometry files for the articles in articleIds into targetDir and returns how
        /// many were written. For each data item and each light emitting object (LEO) in it, it
        /// derives dimensions and lamp lists and writes the LEO's own distribution. Where the LEO
        /// lets lamps override photometry, it then also writes the lamp-specific and
        /// equipment-specific distributions.
        /// </summary>
        public int ExportPhotometries(List<int> articleIds, int langId, string targetDir, string manufName, PhotometryType fileType, bool rotateIES)
        {
            // Reset errors
            this._errors.Clear();

            // Check if parameters are corr
            if (articleIds == null)
            {
                // Goes through AddError, so LastException is set too; the direct _errors.Add calls
                // further down leave LastException untouched.
                this.AddError("No Article selected", new ArgumentNullException());
                return 0;
            }

            // Check directory
            try
            {
                // A missing target directory is created; any failure, e.g. an invalid path or no
                // write access, ends the export with 0 and one error.
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
            }
            catch (Exception ex)
            {
                this._errors.Add("Not able to create target directory.", ex);
                return 0;
            }

            // Rotation only applies to IES output
            if (fileType != PhotometryType.IES)
            {
                // Rotation is switched off for LDT or format-keeping output, so FillLeoValues and
                // DoIESDimensions swap axes only for IES.
                rotateIES = false;
            }

            // One connection stays open for the whole loop, so the per-article cache lookups don't
            // reopen it.
            this.OpenCon();

            // The count restarts for every export; each successful WritePhotometricFile call below
            // adds one.
            _fileCount = 0;

            foreach (int artId in articleIds)
            {
                Article article;
                try
                {
                    // Articles are read in language 0 here, and the names, numbers and
                    // descriptions written into the files also use language 0.
                    article = this._databaseAccess.GetLuminaireUsingFileCache(artId, 0);
                }
                catch (Exception ex)
                {
                    this._errors.Add("Could not get Luminaire from FileCache.", ex);
                    // A failed lookup stops the whole export and returns 0, even if files were
                    // already written for earlier articles.
                    return 0;
                }

                // Wall mounting changes which case axis FillDiValues treats as the length. It is
                // set for either of the two mounting type codes tested below, and stays false
                // otherwise, including when there is no mounting node.
                bool wallMount = false;
                if (article.MountingNode != null)
                {
                    if (article.MountingNode.RalnerenMountingType == 4 || article.MountingNode.RalnerenMountingType == 64)
                    {
                        wallMount = true;
                    }
                }

                // hasModel decides whether the LDT and IES writers keep the source file's case and
                // LEO dimensions. It starts from the article's own model and turns true once any
                // data item has a 3D geometry model, then stays true for the later items of this
                // article.
                bool hasModel = article.M4D != null;
                // Reset per article; each write below sets its own factor right before and clears
                // it right after.
                _multiplierFactor = 0;

                // previous and currLDC persist across all LEOs of the article, so consecutive
                // repeats of the same file are not written again. previous is the last lamp
                // handled in the module and override loops; currLDC is the LDC file name of the
                // last LEO handled by the default branch.
                LampData previous = null;
                string currLDC = string.Empty;
                List<DataItem> dataItems;
                try
                {
                    // A failure here also ends the export with 0.
                    dataItems = ULDEngine.GetDataItems(article);
                }
                catch (Exception ex)
                {
                    this._errors.Add("Not able to get DataItems", ex);
                    return 0;
                }

                foreach (DataItem di in dataItems)
                {
                    if (!hasModel)
                    {
                        hasModel = di.Geo != null && di.Geo.M3D != null;
                    }

                    // Data items without LEOs write nothing, but they can still set hasModel just
                    // above.
                    if (di == null || di.LEOList == null)
                    {
                        continue;
                    }

                    foreach (LEO leo in di.LEOList)
                    {
                        // values receives the dimensions, lamps the lamps without their own
                        // photometry, lampsWithLdc those with their own file, and
                        // equipmentsWithLdc those whose equipment has its own file. This call sits
                        // outside the try below, so an exception here is not recorded per file and
                        // leaves ExportPhotometries.
                        FillValues(di, leo, wallMount, out Dictionary<string, double> values, out List<LampData> lamps, out List<LampData> lampsWithLdc, out List<LampData> equipmentsWithLdc, rotateIES);

                        // Write all lamps with their LDC

                        string fileNameWithoutExt = Helper.CreateProperFileName(article.InternalIdentifier + "-" + leo.LightEmittingSurface.ID);
                        // LEO files are named from the article's InternalIdentifier and the LEO's
                        // surface ID; e.g. identifier ABC and surface 7 give ABC-7 before the
                        // extension. Any exception in this block is recorded under that name, and
                        // the loop moves on to the next LEO.
                        try
                        {
                            // Special case. If no lamps found in LEO's. Try to get information from optionals.
                            // Needed if lamps comes from Module with Optical Object
                            if (lamps.Count == 0)
                            {
                                // With no plain lamps, the first own-LDC lamp stands in; it is
                                // added in both branches of this test. An empty lampsWithLdc makes
                                // index 0 throw, which the catch records under this LEO's name.
                                if (lampsWithLdc[0].Lamp.LampData != null)
                                {
                                    lamps.Add(lampsWithLdc[0]);
                                }
                                else if (lampsWithLdc[0].Module != null)
                                {
                                    lamps.Add(lampsWithLdc[0]);
                                }

                                // The factor is the lamp flux in kilolumen times the equipment's
                                // lamp count; e.g. 3000 lm with 2 lamps gives 3 * 2 = 6.
                                _multiplierFactor = (lamps[0].Lamp.LampData.Flux / 1000d) * lamps[0].Equip.NoLamps;

                                if (WritePhotometricFile(leo.LightEmittingSurface.LDC, targetDir, fileType, fileNameWithoutExt, values, manufName, article.GetName(0), article.GetNumber(0), lamps, hasModel, article.GetDescription(0), rotateIES))
                                {
                                    _fileCount++;
                                }

                                // Cleared after the write so a later write that sets no factor of
                                // its own sees 0.
                                _multiplierFactor = 0;
                            }
                            else if (leo != null && leo.LampData != null && leo.LampData.Module != null && leo.LampData.Module.Channels != null)
                            {
                                // Lamps coming from a module are written with the LDC of their equipment
                                foreach (LampData moduleLamp in lamps)
                                {
                                    // A module lamp is written with the first file of its
                                    // equipment. It is skipped when its equipment's photometry
                                    // file name matches that of the lamp handled just before, so a
                                    // run of lamps sharing one file gives one write.
                                    if (previous != null)
                                    {
                                        if (moduleLamp.Equip.PhotometryFile.FileName != previous.Equip.PhotometryFile.FileName)
                                        {
                                            // Module lamps use flux / 1000 without the lamp count.
                                            _multiplierFactor = moduleLamp.Lamp.LampData.Flux / 1000d;
                                            // The skip test above compares PhotometryFile names,
                                            // while the write itself uses Files[0] of the
                                            // equipment.
                                            if (WritePhotometricFile(moduleLamp.Equip.Files[0], targetDir, fileType, fileNameWithoutExt, values, manufName, article.GetName(0), article.GetNumber(0), new List<LampData> { moduleLamp }, hasModel, article.GetDescription(0), rotateIES))
                                            {
                                                _fileCount++;
                                            }

                                            _multiplierFactor = 0;
                                        }
                                    }
                                    else
                                    {
                                        _multiplierFactor = moduleLamp.Lamp.LampData.Flux / 1000d;
                                        if (WritePhotometricFile(moduleLamp.Equip.Files[0], targetDir, fileType, fileNameWithoutExt, values, manufName, article.GetName(0), article.GetNumber(0), new List<LampData> { moduleLamp }, hasModel, article.GetDescription(0), rotateIES))
                                        {
                                            _fileCount++;
                                        }

                                        _multiplierFactor = 0;
                                    }

                                    // previous moves on for every module lamp, written or not.
                                    previous = moduleLamp;
                                }
                            }
                            else
                            {
                                // Default case: the LEO's own LDC is written with all plain lamps,
                                // unless the previous LEO of this article used an LDC with the
                                // same file name.
                                if (currLDC != string.Empty)
                                {
                                    if (currLDC != leo.LightEmittingSurface.LDC.FileName)
                                    {
                                        // Same factor as the no-plain-lamp case: the first lamp's
                                        // flux / 1000 times its lamp count, even when lamps holds
                                        // several entries.
                                        _multiplierFactor = (lamps[0].Lamp.LampData.Flux / 1000d) * lamps[0].Equip.NoLamps;
                                        if (WritePhotometricFile(leo.LightEmittingSurface.LDC, targetDir, fileType, fileNameWithoutExt, values, manufName, article.GetName(0), article.GetNumber(0), lamps, hasModel, article.GetDescription(0), rotateIES))
                                        {
                                            _fileCount++;
                                        }

                                        _multiplierFactor = 0;
                                    }
                                }
                                else
                                {
                                    _multiplierFactor = (lamps[0].Lamp.LampData.Flux / 1000d) * lamps[0].Equip.NoLamps;
                                    if (WritePhotometricFile(leo.LightEmittingSurface.LDC, targetDir, fileType, fileNameWithoutExt, values, manufName, article.GetName(0), article.GetNumber(0), lamps, hasModel, article.GetDescription(0), rotateIES))
                                    {
                                        _fileCount++;
                                    }

                                    _multiplierFactor = 0;
                                }

                                // Remembered even when the write above failed, so the next LEO
                                // with the same file does not try it again.
                                currLDC = leo.LightEmittingSurface.LDC.FileName;
                            }

                            // Write all lamps with own LDC or override embedded LDC in LEO
                            bool isLEOLetOverwrite = leo.LightEmittingSurface.LampCanOverridePhotometry;
                            // Lamp and equipment override files are written only when the LEO
                            // allows lamps to override its photometry.
                            if (!isLEOLetOverwrite)
                            {
                                continue;
                            }

                            if (lampsWithLdc.Count > 0)
                            {
                                foreach (LampData currLamp in lampsWithLdc)
                                {
                                    // Lamps whose file is the LEO's own LDC were already covered
                                    // above; a LEO LDC without a file name skips all of them.
                                    if (leo.LightEmittingSurface.LDC.FileName == null || leo.LightEmittingSurface.LDC.FileName == currLamp.Lamp.PhotometryFile.FileName)
                                    {
                                        continue;
                                    }

                                    // Once previous is set, a lamp is written only when its file
                                    // name differs from the previous lamp's; previous moves on in
                                    // either case.
                                    if (previous != null)
                                    {
                                        if (currLamp.Lamp.PhotometryFile.FileName != previous.Lamp.PhotometryFile.FileName)
                                        {
                                            // Override files are named
                                            // identifier-lampID-GeoCombiID, e.g. ABC-12-1, so they
                                            // don't share the LEO file's name.
                                            string filename = Helper.CreateProperFileName(article.InternalIdentifier + "-" + currLamp.Lamp.ID + "-" + currLamp.GeoCombiID);

                                            // Here the factor is the single lamp's flux / 1000,
                                            // with no lamp count.
                                            _multiplierFactor = currLamp.Lamp.LampData.Flux / 1000d;
                                            if (
                                                WritePhotometricFile(currLamp.Lamp.PhotometryFile, targetDir, fileType, filename, values, manufName, article.GetName(0), article.GetNumber(0), new List<LampData> { currLamp }, hasModel, article.GetDescription(0), rotateIES))
                                            {
                                                _fileCount++;
                                            }

                                            _multiplierFactor = 0;
                                        }

                                        previous = currLamp;
                                        continue;
                                    }

                                    // While previous is still null, the lamp is written and
                                    // becomes previous.
                                    previous = currLamp;
                                    string currFilename = Helper.CreateProperFileName(article.InternalIdentifier + "-" + currLamp.Lamp.ID + "-" + currLamp.GeoCombiID);

                                    _multiplierFactor = currLamp.Lamp.LampData.Flux / 1000d;
                                    if (WritePhotometricFile(currLamp.Lamp.PhotometryFile, targetDir, fileType, currFilename, values, manufName, article.GetName(0), article.GetNumber(0), new List<LampData> { currLamp }, hasModel, article.GetDescription(0), rotateIES))
                                    {
                                        _fileCount++;
                                    }

                                    _multiplierFactor = 0;
                                }
                            }

                            // if LEO is overwritable AND equipment is overwritable, write each luminaire with its own ldc
                            if (equipmentsWithLdc.Count <= 0)
                            {
                                continue;
                            }

                            // Equipment-level files: lamps are grouped by equipment ID, and each
                            // equipment is written once as identifier-equipmentID with its own
                            // photometry file and all of its lamps. No factor is set for these
                            // writes, so ConvertToIES gets the 0 left by the last reset.
                            Dictionary<int, List<LampData>> lampsPerEquipment = this.GetLampsOfEquipments(equipmentsWithLdc);
                            List<int> alreadyWrote = new List<int>();

                            foreach (LampData currLampData in equipmentsWithLdc)
                            {
                                // alreadyWrote limits the grouped write to one per equipment, even
                                // though equipmentsWithLdc may hold several lamps of it.
                                if (alreadyWrote.Contains(currLampData.Equip.ID))
                                {
                                    continue;
                                }

                                alreadyWrote.Add(currLampData.Equip.ID);

                                string filename = Helper.CreateProperFileName(article.InternalIdentifier + "-" + currLampData.Equip.ID);
                                // Every entry of equipmentsWithLdc has a group, since the groups
                                // are built from the same list; the test only guards the lookup.
                                if (lampsPerEquipment.ContainsKey(currLampData.Equip.ID))
                                {
                                    if (
                                        WritePhotometricFile(currLampData.Equip.PhotometryFile, targetDir, fileType, filename, values, manufName, article.GetName(0), article.GetNumber(0), lampsPerEquipment[currLampData.Equip.ID], hasModel, article.GetDescription(0), rotateIES))
                                    {
                                        _fileCount++;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Keyed by the LEO file name; a second failure under the same name
                            // keeps the first exception but still updates LastException.
                            this.AddError(fileNameWithoutExt, ex);
                        }
                    }
                }
            }

            // The returned count covers the files written across all articles of this call.
            this.CloseCon();
            return _fileCount;
        }

        /// <summary>
        /// Records an error. LastException is always replaced, even by the null that
        /// WritePhotometricFile passes, while the dictionary keeps only the first exception per
        /// key.
        /// </summary>
        private void AddError(string fileName, Exception exception)
        {
            this.LastException = exception;

            if (!this._errors.ContainsKey(fileName))
            {
                this._errors.Add(fileName, exception);
            }
        }

        /// <summary>
        /// Groups lamps by their equipment ID in first-seen order; a null list gives an empty
        /// dictionary. For example, lamps A and B on equipment 5 and C on equipment 9 give {5: [A,
        /// B], 9: [C]}.
        /// </summary>
        private Dictionary<int, List<LampData>> GetLampsOfEquipments(List<LampData> equipmentsWithLdc)
        {
            Dictionary<int, List<LampData>> result = new Dictionary<int, List<LampData>>();
            if (equipmentsWithLdc != null)
                foreach (var myEquipment in equipmentsWithLdc)
                {
                    if (result.ContainsKey(myEquipment.Equip.ID))
                    {
                        if (result[myEquipment.Equip.ID] != null)
                        {
                            // Contains drops an entry equal to one already grouped, e.g. the same
                            // object listed twice.
                            if (!result[myEquipment.Equip.ID].Contains(myEquipment))
                            {
                                result[myEquipment.Equip.ID].Add(myEquipment);
                            }
                        }
                        else
                        {
                            result[myEquipment.Equip.ID] = new List<LampData> { myEquipment };
                        }
                    }
                    else
                    {
                        result.Add(myEquipment.Equip.ID, new List<LampData> { myEquipment });
                    }
                }

            return result;
        }

        /// <summary>
        /// Returns the file version resource of the given file, or an empty string when the file is
        /// missing or has no version. WritePhotometryToIES uses it on this assembly for its [OTHER]
        /// header line.
        /// </summary>
        public static string GetFileVersion(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return string.Empty;
            }

            FileVersionInfo fi = FileVersionInfo.GetVersionInfo(path);
            return fi.FileVersion ?? string.Empty;
        }

        #region Helper Methods


        /// <summary>
        /// Builds values in IES standard from values given with width, length, height and round, and dependend from LEO orientation
        /// </summary>
        /// <param name="width">LEO or CASE width</param>
        /// <param name="length">LEO or CASE length</param>
        /// <param name="height">CASE height, only used for round</param>
        /// <param name="isRound">1, if target LEO or CASE are round</param>
        /// <param name="rotateIes">UI switch to rotate dimensions</param>
        /// <returns></returns>
        private static void DoIESDimensions(ref double width, ref double length, ref double height, double isRound, bool rotateIes)
        {
            //Round, wird length nach width negativ, height setten

            if (isRound == 1 && width == 0 && height == 0)
            {
                // Called with the LEO width and length and the case height; all three are
                // rewritten in place. In LM-63, negative opening sizes describe round shapes.
                // Here, round with no width and no height: all three take the negated length, e.g.
                // length 0.3 gives -0.3, -0.3, -0.3.
                width = -length;
                length = -length;
                height = width;
                return;
            }

            // && binds tighter than ||, so this holds for a round shape with zero width, or a
            // round shape with zero length while rotating.
            if (isRound == 1 && width == 0 || (isRound == 1 && length == 0 && rotateIes != false))
            {
                // When rotating, width is negated and copied into length; e.g. width 0.2 with
                // length 0 gives -0.2 for both.
                if (rotateIes)
                {
                    width = -width;
                    length = width;
                    return;
                }

                // Without rotation, width and length take the negated length and height is kept;
                // e.g. length 0.25 and height 0.1 give -0.25, -0.25, 0.1.
                width = -length;
                length = -length;
                return;
            }

            // Round with a non-zero width, or round with a non-zero length while rotating.
            if (isRound == 1 && width != 0 || (isRound == 1 && length != 0 && rotateIes != false))
            {
                // Rotating: width is negated and height takes the negated length. For example,
                // width 0.2 and length 0.5 give width -0.2, length 0.5 and height -0.5.
                if (rotateIes)
                {
                    width = -width;
                    height = -length;
                    return;
                }

                // Width is negated and copied to height, and length is kept; e.g. width 0.2 and
                // length 0.5 give -0.2, 0.5, -0.2.
                width = -width;
                height = width;
                return;
            }

            //Not Round tauschen
            double tmpD = width;
            // A non-round shape only swaps width and length; e.g. width 0.1 and length 1.2 become
            // width 1.2 and length 0.1.
            width = length;
            length = tmpD;
            return;
        }

        /// <summary>
        /// Lambda expression predicate for line string array of line with Tilt definition.
        /// </summary>
        /// <param name="line">List element to test</param>
        /// <returns>true, if element matches</returns>
        private static bool TiltLineFinder(string line)
        {
            // Matches the TILT= line regardless of case; used with FindIndex to locate where the
            // IES keyword block ends.
            return line.StartsWith("TILT", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fills the given values (referenced dictionary)
        /// </summary>
        /// <param name="di">Dataitmem</param>
        /// <param name="leo">LEO</param>
        /// <param name="wallMount">True is case is wallmount</param>
        /// <param name="values">Out Dictionary</param>
        /// <param name="lamps">Out list of Lamps with no LDC given</param>
        /// <param name="lampsWithLdc">Out list of Lamps with LDC given separated</param>
        /// <param name="equipmentsWithLdc">Out list of luminaires with their own LDC</param>
        /// <param name="rotateIes">UI switch to rotate dimensions</param>
        private static void FillValues(DataItem di, LEO leo, bool wallMount, out Dictionary<string, double> values, out List<LampData> lamps, out List<LampData> lampsWithLdc, out List<LampData> equipmentsWithLdc, bool rotateIes)
        {
            // All keys start at 0, so sizes missing from the geometry stay 0 in the output and
            // every later lookup finds its key.
            values = new Dictionary<string, double>
                         {
                             { TextLeoLength, 0 },
                             { TextLeoWidth, 0 },
                             { TextCaseLength, 0 },
                             { TextCaseWidth, 0 },
                             { TextCaseHeight, 0 },
                             { TextC0, 0 },
                             { TextC90, 0 },
                             { TextC180, 0 },
                             { TextC270, 0 },
                             { ConstIsRound, 0 }
                         };
            // The three lists are new for each LEO, so lamps never carry over between LEOs.
            lamps = new List<LampData>();
            lampsWithLdc = new List<LampData>();
            equipmentsWithLdc = new List<LampData>();

            // FillDiValues runs first because it returns the axis letter (X, Y or Z) that
            // FillLeoValues uses to pick the LEO's length.
            string length = FillDiValues(di, wallMount, ref values);

            FillLeoValues(leo, length, ref values, rotateIes);

            FillLampLists(leo, ref lamps, ref lampsWithLdc);

            // The equipment list is filled from the same main and optional lamps, independently of
            // the two lamp lists.
            FillLdcEquipmentList(leo, ref equipmentsWithLdc);
        }

        /// <summary>
        /// Fills all lamps an seperates them into LDC's and list wirhout LDC's
        /// </summary>
        /// <param name="leo"></param>
        /// <param name="lamps"></param>
        /// <param name="lampsWithLdc"></param>
        private static void FillLampLists(LEO leo, ref List<LampData> lamps, ref List<LampData> lampsWithLdc)
        {
            // Sorts the LEO's main lamp and its optional lamps. A lamp goes to lampsWithLdc only
            // when it has its own photometry file and its equipment allows overriding (for the
            // main lamp, the LEO must allow it too); all others go to lamps. Module entries are
            // expanded by FillLampListsWithModules.
            if (leo == null)
            {
                return;
            }

            // A main LampData without equipment adds nothing, though the optionals are still read.
            if (leo.LampData != null && leo.LampData.Equip != null)
            {
                if (leo.LampData.Lamp != null)
                {
                    // The first test lists every reason not to override, and the else-if is its
                    // exact complement, so a main lamp lands in exactly one list.
                    if (!leo.LightEmittingSurface.LampCanOverridePhotometry || leo.LampData.Lamp.PhotometryFile == null || !leo.LampData.Equip.LampCanOverridePhotometry)
                    {
                        lamps.Add(leo.LampData);
                    }
                    else if (leo.LampData.Lamp.PhotometryFile != null && leo.LampData.Equip.LampCanOverridePhotometry)
                    {
                        lampsWithLdc.Add(leo.LampData);
                    }
                }

                else if (leo.LampData.Module != null)
                {
                    FillLampListsWithModules(leo.LampData.Module, leo.LightEmittingSurface.LampCanOverridePhotometry, leo.LampData.Equip.LampCanOverridePhotometry, ref lamps, ref lampsWithLdc);
                }
            }

            // Optionals are read independently of the main lamp, also when the main LampData is
            // null.
            if (leo.LampDataOptionals == null)
            {
                return;
            }

            foreach (LampData item in leo.LampDataOptionals)
            {
                // Null entries among the optionals are skipped.
                if (item == null)
                {
                    continue;
                }

                if (item.Lamp != null)
                {
                    // Unlike the main lamp, the LEO's override flag is not tested here. An
                    // optional lamp with its own file and an overridable equipment goes to
                    // lampsWithLdc even when the LEO forbids overriding; ExportPhotometries then
                    // uses it only in the no-plain-lamp case.
                    if (item.Lamp.PhotometryFile == null || !item.Equip.LampCanOverridePhotometry)
                    {
                        lamps.Add(item);
                    }
                    else if (item.Lamp.PhotometryFile != null && item.Equip.LampCanOverridePhotometry)
                    {
                        lampsWithLdc.Add(item);
                    }
                }
                else if (item.Module != null)
                {
                    FillLampListsWithModules(item.Module, leo.LightEmittingSurface.LampCanOverridePhotometry, item.Equip.LampCanOverridePhotometry, ref lamps, ref lampsWithLdc);
                }
            }
        }

        /// <summary>
        /// Readouts all lamps from modules
        /// </summary>
        /// <param name="module">Module to lookup</param>
        /// <param name="leoLetOverwrite">True if LEO redefined LDC in module</param>
        /// <param name="equipmentCanOverwrite">True if Equipment overwritable redefined LDC in module</param>
        /// <param name="lamps">Lamps list</param>
        /// <param name="lampsWithLdc">Lamps with LDC list</param>
        private static void FillLampListsWithModules(Module module, bool leoLetOverwrite, bool equipmentCanOverwrite, ref List<LampData> lamps, ref List<LampData> lampsWithLdc)
        {
            // Turns a module into LampData entries; ld is created up front so the
            // PhotometricGeometry branch has an entry to fill.
            LampData ld = new LampData();
            if (module == null)
            {
                return;
            }

            // Channel pairs are used when either side forbids overriding, or when the module's
            // first geometry is not a PhotometricGeometry.
            if (!leoLetOverwrite || !equipmentCanOverwrite || module.Geometries == null || module.Geometries.Count == 0 || !(module.Geometries[0] is PhotometricGeometry))
            {
                foreach (Channel item in module.Channels)
                {
                    // Only channels with exactly two geometries become lamps; others are skipped.
                    // Each pair goes to lamps regardless of any photometry file on its lamp.
                    if (item.Geometries.Count != 2)
                    {
                        continue;
                    }

                    ld = new LampData();
                    // The order inside the channel is not fixed, so the type of the first geometry
                    // decides which one is the equipment.
                    if (item.Geometries[0] is Equipment)
                    {
                        ld.Equip = (Equipment)item.Geometries[0];
                        ld.Lamp = (LampGeometry)item.Geometries[1];
                    }
                    else
                    {
                        ld.Equip = (Equipment)item.Geometries[1];
                        ld.Lamp = (LampGeometry)item.Geometries[0];
                    }

                    lamps.Add(ld);
                }
            }
            else if (module.Geometries != null && module.Geometries.Count > 0 && module.Geometries[0] is PhotometricGeometry)
            {
                // With overriding allowed on both sides and a PhotometricGeometry first, the
                // module's own LDC becomes one lampsWithLdc entry. That entry has a new
                // LampGeometry holding the file and no equipment; without an LDC nothing is added.
                PhotometricGeometry pg = (PhotometricGeometry)module.Geometries[0];
                if (pg.LDC != null)
                {
                    if (ld.Lamp == null)
                    {
                        ld.Lamp = new LampGeometry();
                    }

                    ld.Lamp.PhotometryFile = pg.LDC;

                    lampsWithLdc.Add(ld);
                }
            }
            else if (module.Channels != null)
            {
                int matchingId = 1;
                foreach (Channel item in module.Channels)
                {
                    if (item.Geometries == null || item.Geometries.Count <= 0)
                    {
                        continue;
                    }

                    var ld2 = new LampData { GeoCombiID = -1, Lamp = null, Equip = null };

                    LampData current = ld2;
                    foreach (Geometry geo in item.Geometries)
                    {
                        if (geo is LampGeometry)
                        {
                            current.Lamp = (LampGeometry)geo;
                        }
                        else if (geo is Equipment)
                        {
                            current.Equip = (Equipment)geo;
                        }

                        if (current.Lamp != null && current.Equip != null)
                        {
                            current.GeoCombiID = matchingId++;
                        }
                    }

                    if (current.GeoCombiID == -1)
                    {
                        continue;
                    }

                    if (current.Equip.LampCanOverridePhotometry)
                    {
                        if (current.Lamp.PhotometryFile != null)
                        {
                            lampsWithLdc.Add(current);
                        }
                        else
                        {
                            lamps.Add(current);
                        }
                    }
                    else
                    {
                        lamps.Add(current);
                    }
                }
            }
        }

        private static void FillLdcEquipmentList(LEO leo, ref List<LampData> equipmentsWithLdc)
        {
            // Collects lamps whose equipment carries its own photometry file, where both the
            // equipment and the LEO allow overriding; the main LampData also needs a lamp.
            // ExportPhotometries writes one file per equipment from this list.
            if (leo.LampData != null && leo.LampData.Lamp != null && leo.LampData.Equip != null && leo.LampData.Equip.PhotometryFile != null && leo.LampData.Equip.LampCanOverridePhotometry && leo.LightEmittingSurface.LampCanOverridePhotometry)
            {
                equipmentsWithLdc.Add(leo.LampData);
            }

            if (leo.LampDataOptionals == null)
            {
                return;
            }

            foreach (LampData item in leo.LampDataOptionals)
            {
                if (item != null && item.Equip.PhotometryFile != null && item.Equip.LampCanOverridePhotometry && leo.LightEmittingSurface.LampCanOverridePhotometry)
                {
                    equipmentsWithLdc.Add(item);
                }
            }
        }

        /// <summary>
        /// Sets the LEO length and width from the light emitting surface sizes, using the axis
        /// chosen for the case. It then fills zero values from the other axes, optionally swaps the
        /// two, and copies the four C-plane heights.
        /// </summary>
        private static void FillLeoValues(LEO leo, string length, ref Dictionary<string, double> values, bool rotateIes)
        {
            // Find the right shape plus by wallmounted horizontal = SizeY ...
            if (length == "Y")
            {
                // Length comes from the case's length axis. Width is taken only for Shape2D 1,
                // from the first non-zero of the other two sizes, and otherwise stays 0 for the
                // fallback below. For example, axis X, SizeX 1.2, SizeY 0.1 and Shape2D 1 give
                // length 1.2 and width 0.1.
                values[TextLeoLength] = leo.LightEmittingSurface.SizeY;
                values[TextLeoWidth] = leo.LightEmittingSurface.Shape2D != 1 ? 0 : (leo.LightEmittingSurface.SizeX != 0 ? leo.LightEmittingSurface.SizeX : leo.LightEmittingSurface.SizeZ);
            }
            else if (length == "X")
            {
                values[TextLeoLength] = leo.LightEmittingSurface.SizeX;
                values[TextLeoWidth] = leo.LightEmittingSurface.Shape2D != 1 ? 0 : (leo.LightEmittingSurface.SizeY != 0 ? leo.LightEmittingSurface.SizeY : leo.LightEmittingSurface.SizeZ);
            }
            else if (length == "Z")
            {
                values[TextLeoLength] = leo.LightEmittingSurface.SizeZ;
                values[TextLeoWidth] = leo.LightEmittingSurface.Shape2D != 1 ? 0 : (leo.LightEmittingSurface.SizeX != 0 ? leo.LightEmittingSurface.SizeX : leo.LightEmittingSurface.SizeY);
            }

            // If nothing found !ff
            if (values[TextLeoLength] == 0)
            {
                // If the chosen axis had size 0, length falls back to SizeZ, then SizeX, then
                // SizeY. An axis is taken when it is non-zero and either differs from the current
                // width or equals another axis. For example, sizes X 0.6, Y 0, Z 0 with width 0
                // take SizeX = 0.6.
                if (((leo.LightEmittingSurface.SizeZ != 0) && (values[TextLeoWidth] != leo.LightEmittingSurface.SizeZ)) || ((leo.LightEmittingSurface.SizeZ != 0) && ((leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeY) || ((leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeX)))))
                {
                    values[TextLeoLength] = leo.LightEmittingSurface.SizeZ;
                }
                else if (((leo.LightEmittingSurface.SizeX != 0) && (values[TextLeoWidth] != leo.LightEmittingSurface.SizeX)) || ((leo.LightEmittingSurface.SizeX != 0) && ((leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeY) || ((leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeZ)))))
                {
                    values[TextLeoLength] = leo.LightEmittingSurface.SizeX;
                }
                else
                {
                    values[TextLeoLength] = leo.LightEmittingSurface.SizeY;
                }
            }

            if (values[TextLeoWidth] == 0)
            {
                // Width uses the same order, tested against the length. For example, axis X with
                // Shape2D not 1, SizeX 1.2, SizeY 0.1 and SizeZ 0: Z is 0, and X equals the length
                // and no other axis, so width falls to SizeY = 0.1.
                if (((leo.LightEmittingSurface.SizeZ != 0) && (values[TextLeoLength] != leo.LightEmittingSurface.SizeZ)) || ((leo.LightEmittingSurface.SizeZ != 0) && ((leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeY) || ((leo.LightEmittingSurface.SizeZ == leo.LightEmittingSurface.SizeX)))))
                {
                    values[TextLeoWidth] = leo.LightEmittingSurface.SizeZ;
                }
                else if (((leo.LightEmittingSurface.SizeX != 0) && (values[TextLeoLength] != leo.LightEmittingSurface.SizeX)) || ((leo.LightEmittingSurface.SizeX != 0) && ((leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeY) || ((leo.LightEmittingSurface.SizeX == leo.LightEmittingSurface.SizeZ)))))
                {
                    values[TextLeoWidth] = leo.LightEmittingSurface.SizeX;
                }
                else
                {
                    values[TextLeoWidth] = leo.LightEmittingSurface.SizeY;
                }
            }

            // Rotation swaps the two LEO values; for IES output DoIESDimensions later reworks
            // width and length again.
            if (rotateIes)
            {
                double tdbl = values[TextLeoLength];
                values[TextLeoLength] = values[TextLeoWidth];
                values[TextLeoWidth] = tdbl;
            }

            // Without CHeights the four C-plane values stay 0.
            if (leo.LightEmittingSurface.CHeights != null)
            {
                // red out heights
                values[TextC0] = leo.LightEmittingSurface.CHeights.HeightC0;
                values[TextC90] = leo.LightEmittingSurface.CHeights.HeightC90;
                values[TextC180] = leo.LightEmittingSurface.CHeights.HeightC180;
                values[TextC270] = leo.LightEmittingSurface.CHeights.HeightC270;
            }
        }

        /// <summary>
        /// Fills the DiValues to all necessary parameter
        /// </summary>
        /// <param name="di">DataItem to search in</param>
        /// <param name="wallMount">Is case wallmunted? needed for calculation</param>
        /// <param name="values">All values dictionary</param>
        /// <returns>orientation of length</returns>
        private static string FillDiValues(DataItem di, bool wallMount, ref Dictionary<string, double> values)
        {
            /* fill all MANDANTORY fields of the values dictionary
             * The sizes for a wall mounted luminaire are somewhat different, because standard photometry
             * is mounted in ceiling orientation. Size Z is wall height
             * (dimension in direction of light emission in this position) */
            values[TextCaseWidth] = 0;
            // The case sizes start at 0, so a wall-mounted case keeps height 0.
            values[TextCaseLength] = 0;
            values[TextCaseHeight] = 0;

            // Search case data in data items.
            double val = di.Geo.SizeY;
            // Starts from Y as the length and X as the width.
            double val2 = di.Geo.SizeX;
            string length = "Y";

            if (!wallMount)
            {
                // Without wall mounting, the longer of X and Y is the length, and a tie keeps Y.
                // For example, X 0.6, Y 1.2, Z 0.08 give length 1.2 on Y, width 0.6 and height
                // 0.08.
                if (di.Geo.SizeX > val)
                {
                    val = di.Geo.SizeX;
                    val2 = di.Geo.SizeY;
                    length = "X";
                }

                // size Z is height of part in ceiling mounted position.
                values[TextCaseHeight] = di.Geo.SizeZ;
            }
            else
            {
                // Wall mounting compares Z with Y: a longer Z becomes the length with Y as the
                // width, otherwise Y stays the length with X as the width. For example, X 0.1, Y
                // 0.3, Z 0.5 give length 0.5 on Z and width 0.3.
                if (di.Geo.SizeZ > val)
                {
                    val = di.Geo.SizeZ;
                    val2 = di.Geo.SizeY;
                    length = "Z";
                }
            }

            // We take longer or shorter axis depending on value of wallmounted
            // case length normal axis is always length
            if (val != 0)
            {
                values[TextCaseLength] = val;
            }

            // Shape codes 16, 8 and 2 mark the case as round with width 0; code 8 also clears the
            // height.
            if (di.Geo.Shape3D == 16 || di.Geo.Shape3D == 8 || di.Geo.Shape3D == 2)
            {
                // if Shape is round
                values[ConstIsRound] = 1;
                values[TextCaseWidth] = 0;
                if (di.Geo.Shape3D == 8)
                {
                    values[TextCaseHeight] = 0;
                }
            }

            // Shape round diagonal cut, round tilted, round tilted diagonal
            else if (di.Geo.Shape3D == 128 || di.Geo.Shape3D == 64 || di.Geo.Shape3D == 4 || di.Geo.Shape3D == 32)
            {
                // neither round nor rect !?
                values[TextCaseWidth] = val2;
                // These four codes keep the shorter axis as width but still set the round flag,
                // which WritePhotometryToLDT and DoIESDimensions read.
                values[ConstIsRound] = 1;
            }
            else
            {
                // rectangular.
                values[TextCaseWidth] = val2;
                // Any other code counts as rectangular, with the shorter axis as width.
                values[ConstIsRound] = 0;
            }

            // The axis letter tells FillLeoValues which surface size is the length.
            return length;
        }


        /// <summary>
        /// Writes one target file named fileNameWithoutExt in targetDir in the requested format and
        /// reports success; a failure records an error keyed by the full target path with extension
        /// and a null exception.
        /// </summary>
        private bool WritePhotometricFile(File ldc, string targetDir, PhotometryType outputType, string fileNameWithoutExt, IDictionary<string, double> values, string manufName, string artName, string artNo, List<LampData> lamps, bool hasModel, string description, bool rotateIES)
        {
            bool hasFile = false;
            // The source format is read before any conversion and matters only for output type
            // NONE.
            var srcFileType = TestPhotometry(ldc);
            // Trailing backslashes are removed before combining; this path serves the copied TM14
            // and LTLI files and the error key, while the LDT and IES writers build their own.
            string fileNameWithPath = Path.Combine(targetDir.TrimEnd('\\'), fileNameWithoutExt);
            string fileExtension = string.Empty;
            // Requested output types other than LDT, IES and NONE write nothing and record an
            // error with an empty extension.
            switch (outputType)
            {
                case PhotometryType.LDT:
                    fileExtension = "ldt";
                    // The result of ConvertToLDT is not checked; WritePhotometryToLDT rejects any
                    // content that is not LDT.
                    ConvertToLDT(ref ldc);
                    hasFile = WritePhotometryToLDT(ldc, values[TextLeoLength], values[TextLeoWidth], values[TextCaseLength], values[TextCaseWidth], values[TextCaseHeight], values[TextC0], values[TextC90], values[TextC180], values[TextC270], manufName, artName, artNo, fileNameWithoutExt, targetDir, lamps, hasModel, values[ConstIsRound]);
                    break;

                case PhotometryType.IES:
                    fileExtension = "ies";
                    // ConvertToIES reads the static _multiplierFactor, which the caller sets
                    // before this call.
                    ConvertToIES(ref ldc);
                    hasFile = WritePhotometryToIES(ldc, values[TextLeoLength], values[TextLeoWidth], values[TextCaseHeight], values[ConstIsRound], manufName, artName, artNo, fileNameWithoutExt, targetDir, lamps, hasModel, description, rotateIES);
                    break;

                case PhotometryType.NONE:
                    // Do nothing, take only what is available!!!
                    switch (srcFileType)
                    {
                        case PhotometryType.LDT:
                            fileExtension = "ldt";
                            hasFile = WritePhotometryToLDT(ldc, values[TextLeoLength], values[TextLeoWidth], values[TextCaseLength], values[TextCaseWidth], values[TextCaseHeight], values[TextC0], values[TextC90], values[TextC180], values[TextC270], manufName, artName, artNo, fileNameWithoutExt, targetDir, lamps, hasModel, values[ConstIsRound]);
                            break;

                        case PhotometryType.IES:
                            fileExtension = "ies";
                            hasFile = WritePhotometryToIES(ldc, values[TextLeoLength], values[TextLeoWidth], values[TextCaseHeight], values[ConstIsRound], manufName, artName, artNo, fileNameWithoutExt, targetDir, lamps, hasModel, description, rotateIES);
                            break;

                        case PhotometryType.TM14:
                            fileExtension = "cib";
                            Helper.Bytes2File(ldc.BinaryContent, fileNameWithPath + ".cib");
                            // For the copied formats, success means the target file exists after
                            // the copy.
                            hasFile = System.IO.File.Exists(fileNameWithPath + ".cib");
                            break;

                        case PhotometryType.LTLI:
                            fileExtension = "ltl";
                            Helper.Bytes2File(ldc.BinaryContent, fileNameWithPath + ".ltl");
                            hasFile = System.IO.File.Exists(fileNameWithPath + ".ltl");
                            break;
                    }

                    break;
            }

            if (!hasFile)
            {
                // The key looks like dir\name.ies; AddError keeps the first entry per key, so a
                // repeated failure of the same target adds no new entry.
                this.AddError(string.Format("{0}.{1}", fileNameWithPath, fileExtension), null);
            }

            return hasFile;
        }

        private static void ConvertToIES(ref File ldc)
        {
            // A non-LDT source is first turned into LDT; if that fails, the method returns without
            // IES conversion, and WritePhotometryToIES rejects any content that is not IES.
            if (TestPhotometry(ldc) != PhotometryType.LDT)
            {
                // It is always LDT until CIB is not supported.
                if (!ConvertToLDT(ref ldc))
                {
                    return;
                }
            }

            // The LDT bytes go through PhotometricConverter with the current _multiplierFactor,
            // and the IES result replaces ldc's content.
            var engine = new PhotometricConverter();
            engine.LoadByteArray(ldc.BinaryContent, ldc.FileName);
            engine.MultiplierFactor = _multiplierFactor;
            ldc.BinaryContent = engine.ConvertFile(PhotometryType.IES);
        }

        private static bool ConvertToLDT(ref File ldc)
        {
            try
            {
                // Loads the bytes into a Product and keeps the first LEO of its first data item,
                // saved back as bytes. Any exception returns false with the content left as it
                // was; a result that is not a byte array sets the content to null and also returns
                // false.
                object tmb = ldc.BinaryContent;

                Product p = new ProductClass();
                p.LoadFromSafearray(ref tmb);
                ldc.BinaryContent = p.get_DataItem(0).get_LightEmittingObj(0).SaveAsSafearray(0) as byte[];

                // ReSharper disable PossibleNullReferenceException
                return ldc.BinaryContent != null;

                // ReSharper restore PossibleNullReferenceException
            }
            catch
            {
                return false;
            }
        }

        public static byte[] GetPhotometryFromLDT(File f, double leoLength, double leoWidth, double caseLength, double caseWidth, double caseHeight, double c0, double c90, double c180, double c270, string manufName, string artName, string artNo, string targetFileName, string targetDir, List<LampData> lamps, bool hasModel, double isRound)
        {
            // Builds the same patched LDT text as WritePhotometryToLDT, but returns it as ASCII
            // bytes instead of saving it; non-LDT input gives null.
            if (TestPhotometry(f) != PhotometryType.LDT)
            {
                return null;
            }

            string s = Encoding.ASCII.GetString(f.BinaryContent);
            // Line endings are turned into LF before splitting, so the fixed line indexes work for
            // CRLF, LF and CR files.
            string test = s.Replace("\r\n", "\n").Replace("\r", "\n");
            List<string> data = new List<string>(test.Split('\n'));

            // The extension only affects the file name written into the header line.
            if (!targetFileName.EndsWith(".ldt", StringComparison.CurrentCultureIgnoreCase))
            {
                targetFileName += ".ldt";
            }

            // WRITE THE HEADER
            data[FixedLdtLines.ManufName.GetHashCode()] = manufName ?? string.Empty;                          // Manufactorer
            // FixedLdtLines values serve as list indexes: GetHashCode of an int-based enum returns
            // its numeric value, so ArtName addresses index 8, the ninth line.
            data[FixedLdtLines.ArtName.GetHashCode()] = artName;                            // Article Name
            data[FixedLdtLines.ArtNo.GetHashCode()] = artNo;                                // Article No
            // The header's file name line gets the name with .ldt.
            data[FixedLdtLines.FileName.GetHashCode()] = targetFileName;                            // Filename

            if (!hasModel)
            {
                // Case and LEO sizes are replaced only without a 3D model; metres become whole
                // millimetres, e.g. 1.2 gives 1200.
                data[FixedLdtLines.CaseLength.GetHashCode()] = (caseLength * 1000).ToString("0");                 // Case length in mm
                data[FixedLdtLines.CaseWidth.GetHashCode()] = (caseWidth * 1000).ToString("0");                  // Case width in mm
                // A round case without height uses its length as the height; e.g. round length 0.3
                // with height 0 gives 300.
                data[FixedLdtLines.CaseHeight.GetHashCode()] = (isRound == 1 && caseHeight == 0 ? (caseLength * 1000).ToString("0") : (caseHeight * 1000).ToString("0"));                    // Case height in mm

                // Size of LEO
                data[FixedLdtLines.LeoLength.GetHashCode()] = (leoLength * 1000).ToString("0");                   // LEO length in mm
                data[FixedLdtLines.LeoWidth.GetHashCode()] = (leoWidth * 1000).ToString("0");                    // LEO width in mm
            }

            // C-plane heights are written whether or not there is a model.
            data[FixedLdtLines.C0.GetHashCode()] = (c0 * 1000).ToString("0");                         // C0 in mm
            data[FixedLdtLines.C90.GetHashCode()] = (c90 * 1000).ToString("0");                        // C90 in mm
            data[FixedLdtLines.C180.GetHashCode()] = (c180 * 1000).ToString("0");                       // C180 in mm
            data[FixedLdtLines.C270.GetHashCode()] = (c270 * 1000).ToString("0");                       // C270 in mm

            if (lamps != null)
            {
                // The original lamp block holds six lines per light source after the count line.
                // It is cut out here and kept in subset, in case no usable lamp replaces it.
                int lightsource = Convert.ToInt32(data[FixedLdtLines.NumberLamps.GetHashCode()].Trim());         // reading the number of light sources
                // lightsource * 6 lines are taken from index 26; e.g. 2 light sources cover
                // indexes 26 to 37.
                List<string> subset = data.GetRange(FixedLdtLines.NumberLamps.GetHashCode() + 1, lightsource * 6);
                data.RemoveRange(FixedLdtLines.NumberLamps.GetHashCode() + 1, lightsource * 6);

                int moreLamps = 0;
                foreach (LampData lampData in lamps)
                {
                    if (lampData.Lamp != null && lampData.Equip != null)
                    {
                        moreLamps++;
                        // Each lamp's six lines go right after the count line at fixed offsets, so
                        // each later lamp ends up ahead of the earlier ones. WritePhotometryToLDT
                        // offsets by the lamp number instead and keeps list order.
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 1, lampData.Equip.NoLamps.ToString("0"));                                // Number of Lamps
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 2, lampData.Lamp.GetName(0));                                                     // Name of single lamp
                        // Lumen is correction factor times lamp count times lamp flux, e.g. 0.9 *
                        // 2 * 3000 = 5400.
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 3, (lampData.Equip.FluxCorrectionFactor * lampData.Equip.NoLamps * lampData.Lamp.LampData.Flux).ToString("0"));   // Lumen
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 4, lampData.Lamp.GetLampColor(0));  // Color Code
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 5, lampData.Lamp.LampData.ColorIndex.ToString("0"));
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 6, lampData.Equip.TotalLoad.ToString("0"));             // Power
                    }
                }

                // Lamps lacking Lamp or Equip are ignored; if none is usable, the original count
                // and lines are restored.
                if (moreLamps != 0)
                {
                    // The count line becomes the number of lamps written; e.g. 3 usable lamps give
                    // 3 and 18 lamp lines.
                    data[FixedLdtLines.NumberLamps.GetHashCode()] = moreLamps.ToString("0");
                }
                else
                {
                    data[FixedLdtLines.NumberLamps.GetHashCode()] = lightsource.ToString("0");
                    data.InsertRange(FixedLdtLines.NumberLamps.GetHashCode() + 1, subset);
                }
            }

            // Each line, including the last, ends with CRLF.
            string result = data.Aggregate(string.Empty, (current, item) => current + item + "\r\n");
            return StringToByteArray(result);
        }

        /// <summary>
        /// ASCIIEncoding turns characters outside ASCII into '?'.
        /// </summary>
        private static byte[] StringToByteArray(string str)
        {
            var enc = new ASCIIEncoding();
            return enc.GetBytes(str);
        }

        public static bool WritePhotometryToLDT(File f, double leoLength, double leoWidth, double caseLength, double caseWidth, double caseHeight, double c0, double c90, double c180, double c270, string manufName, string artName, string artNo, string targetFileName, string targetDir, List<LampData> lamps, bool hasModel, double isRound)
        {
            // Patches the LDT text like GetPhotometryFromLDT and saves it to targetDir; returns
            // false for non-LDT input, and otherwise whether the file exists afterwards.
            if (TestPhotometry(f) != PhotometryType.LDT)
            {
                return false;
            }

            string s = Encoding.ASCII.GetString(f.BinaryContent);
            string test = s.Replace("\r\n", "\n").Replace("\r", "\n");
            List<string> data = new List<string>(test.Split('\n'));

            if (!targetFileName.EndsWith(".ldt", StringComparison.CurrentCultureIgnoreCase))
            {
                targetFileName += ".ldt";
            }

            // WRITE THE HEADER
            data[FixedLdtLines.ManufName.GetHashCode()] = manufName ?? string.Empty;                          // Manufactorer
            data[FixedLdtLines.ArtName.GetHashCode()] = artName;                            // Article Name
            data[FixedLdtLines.ArtNo.GetHashCode()] = artNo;                                // Article No
            data[FixedLdtLines.FileName.GetHashCode()] = targetFileName;                            // Filename

            if (!hasModel)
            {
                data[FixedLdtLines.CaseLength.GetHashCode()] = (caseLength * 1000).ToString("0");                 // Case length in mm
                data[FixedLdtLines.CaseWidth.GetHashCode()] = (caseWidth * 1000).ToString("0");                  // Case width in mm
                data[FixedLdtLines.CaseHeight.GetHashCode()] = (isRound == 1 && caseHeight == 0 ? (caseLength * 1000).ToString("0") : (caseHeight * 1000).ToString("0"));                    // Case height in mm

                // Size of LEO
                data[FixedLdtLines.LeoLength.GetHashCode()] = (leoLength * 1000).ToString("0");                   // LEO length in mm
                data[FixedLdtLines.LeoWidth.GetHashCode()] = (leoWidth * 1000).ToString("0");                    // LEO width in mm
            }

            data[FixedLdtLines.C0.GetHashCode()] = (c0 * 1000).ToString("0");                         // C0 in mm
            data[FixedLdtLines.C90.GetHashCode()] = (c90 * 1000).ToString("0");                        // C90 in mm
            data[FixedLdtLines.C180.GetHashCode()] = (c180 * 1000).ToString("0");                       // C180 in mm
            data[FixedLdtLines.C270.GetHashCode()] = (c270 * 1000).ToString("0");                       // C270 in mm

            if (lamps != null)
            {
                // Same cut and restore of the lamp block as in GetPhotometryFromLDT.
                int lightsource = Convert.ToInt32(data[FixedLdtLines.NumberLamps.GetHashCode()].Trim());       // reading the number of light sources
                List<string> subset = data.GetRange(FixedLdtLines.NumberLamps.GetHashCode() + 1, lightsource * 6);
                data.RemoveRange(FixedLdtLines.NumberLamps.GetHashCode() + 1, lightsource * 6);

                int moreLamps = 0;
                foreach (LampData lampData in lamps)
                {
                    if (lampData.Lamp != null && lampData.Equip != null)
                    {
                        // The offset moreLamps * 6 places each block after the previous one; e.g.
                        // the second lamp starts at index 32 (25 + 1 + 6).
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 1 + (moreLamps * 6), lampData.Equip.NoLamps.ToString("0"));                               // Number of Lamps
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 2 + (moreLamps * 6), lampData.Lamp.GetName(0));                                           // Name of single lamp
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 3 + (moreLamps * 6), (lampData.Equip.FluxCorrectionFactor * lampData.Equip.NoLamps * lampData.Lamp.LampData.Flux).ToString("0"));     // Lumen
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 4 + (moreLamps * 6), lampData.Lamp.GetLampColor(0)); // Color Code
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 5 + (moreLamps * 6), lampData.Lamp.LampData.ColorIndex.ToString("0"));                 // Color index
                        data.Insert(FixedLdtLines.NumberLamps.GetHashCode() + 6 + (moreLamps * 6), lampData.Equip.TotalLoad.ToString("0"));                            // Power

                        moreLamps += 1;
                    }
                }

                if (moreLamps != 0)
                {
                    data[FixedLdtLines.NumberLamps.GetHashCode()] = moreLamps.ToString("0");
                }
                else
                {
                    data[FixedLdtLines.NumberLamps.GetHashCode()] = lightsource.ToString("0");
                    data.InsertRange(FixedLdtLines.NumberLamps.GetHashCode() + 1, subset);
                }
            }

            string fileNameWithPath;
            // Trailing backslashes are trimmed except for a drive root: trimming C:\ would leave
            // C:, which Path.Combine treats as relative to that drive's current directory.
            if (Path.GetPathRoot(targetDir) != targetDir)
            {
                fileNameWithPath = Path.Combine(targetDir.TrimEnd('\\'), targetFileName);
            }
            else
            {
                fileNameWithPath = Path.Combine(targetDir, targetFileName);
            }

            // Written as ASCII, replacing an existing file of the same name.
            System.IO.File.WriteAllLines(fileNameWithPath, data.ToArray(), Encoding.ASCII);

            return System.IO.File.Exists(fileNameWithPath);
        }

        /// <summary>
        /// Rewrites an IES file: it replaces the keyword header, rebuilds the lamp lines from the
        /// given lamps and updates lamp count, lumens and watts in the numeric block. Without a
        /// model it also sets the opening dimensions, then saves the result as .ies. Non-IES input
        /// returns false.
        /// </summary>
        private static bool WritePhotometryToIES(File ldc, double leoLength, double leowidth, double cHeight, double isRound, string manufName, string artName, string artNo, string targetFileName, string targetDir, List<LampData> lamps, bool hasModel, string description, bool rotateIES)
        {
            if (TestPhotometry(ldc) != PhotometryType.IES)
            {
                return false;
            }

            string s = Encoding.ASCII.GetString(ldc.BinaryContent);
            string test = s.Replace("\r\n", "\n").Replace("\r", "\n");
            List<string> data = new List<string>(test.Split('\n'));

            // Header Block remove IESNA and Tilt Infos from IngeniumIES
            int tiltArrayPosition = data.FindIndex(TiltLineFinder);

            // New header lines that take the place of the source's format line and its
            // manufacturer, catalogue and luminaire keywords.
            var headerData = new List<string>
                                 {
                                     "IESNA:LM-63-2002",
                                     string.Format("[OTHER] Exported by DIAL photometric export module version: {0}", GetFileVersion(Assembly.GetExecutingAssembly().Location)),
                                     string.Format("[MANUFAC] {0}", manufName),
                                     string.Format("[LUMCAT] {0}", artNo),
                                     string.Format("[LUMINAIRE] {0}", artName)
                                 };

            // Getting LampCat and Lamp for more lamp pack
            List<string> lampstuff = new List<string>();
            // itemcounter is the current index into the shrinking list, moved counts the handled
            // lines, and dateExist records whether the source had a date line.
            int itemcounter = 0;
            int moved = 0;
            bool dateExist = false;
            // Walks the keyword lines from the top. The first line is dropped, manufacturer,
            // catalogue and luminaire lines are removed, lamp keyword lines move into lampstuff,
            // and a [DATE] line is renamed. itemcounter advances only over kept lines and marks
            // where the lamp lines are later inserted.
            while (moved < tiltArrayPosition)
            {
                if (moved == 0)
                {
                    data.RemoveAt(itemcounter);
                    moved += 1;
                }
                else
                {
                    if (data[itemcounter].StartsWith("[MANUFAC]", StringComparison.CurrentCultureIgnoreCase) || data[itemcounter].StartsWith("[LUMCAT]", StringComparison.CurrentCultureIgnoreCase) || data[itemcounter].StartsWith("[LUMINAIRE]", StringComparison.CurrentCultureIgnoreCase))
                    {
                        data.RemoveAt(itemcounter);
                    }
                    else
                    {
                        if (data[itemcounter].StartsWith("[LAMP]", StringComparison.CurrentCultureIgnoreCase) || data[itemcounter].StartsWith("[LAMPCAT]", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Source lamp lines are kept in their order, in case no new ones can
                            // be built.
                            lampstuff.Add(data[itemcounter]);
                            data.RemoveAt(itemcounter);
                        }
                        else
                        {
                            if (data[itemcounter].StartsWith("[DATE]", StringComparison.CurrentCultureIgnoreCase))          //Change Date Line to [ISSUEDATE]
                            {
                                // After renaming, the same index is visited again; it no longer
                                // starts with [DATE], so the next pass keeps it and moves on.
                                data[itemcounter] = data[itemcounter].Replace("[DATE]", "[ISSUEDATE]");
                                dateExist = true;
                            }
                            else
                            {
                                itemcounter += 1;
                                moved += 1;
                            }
                        }
                    }
                }
            }

            // add [ISSUEDATE] if not exist
            if (!dateExist)
            {
                // Today's date in day-month-year form, with the month abbreviation taken from the
                // invariant culture.
                headerData.Add(string.Format("[ISSUEDATE] {0}", DateTime.Today.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)));
            }

            // The header goes in front; the TILT index is looked up again later because this
            // insert shifts all lines.
            data.InsertRange(0, headerData);

            // Detect whether a lamp name already states a wattage (digits then W) or a flux
            // (digits then lm).
            Regex rgx = new Regex(@"\d+W", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
            Regex rgx2 = new Regex(@"\d+lm", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

            bool hadTwo = false;
            double flux = 0;
            double load = 0;
            int lampCounter = 0;
            var newlampstuff = new List<string>();
            // The first lamp gets [LAMPCAT] and [LAMP] lines, later ones [MORE] lines. Names
            // lacking a wattage or flux get them appended: LED Module with 24 W and 3000 lm
            // becomes LED Module 24W 3000lm, while T5 28W only gains 3000lm.
            foreach (LampData currLampData in lamps)
            {
                if (currLampData.Lamp != null && currLampData.Equip != null)
                {
                    string toInsert = currLampData.Lamp.GetName(0);
                    if (hadTwo)
                    {
                        newlampstuff.Add(string.Format("[MORE] LAMPCAT: {0}", toInsert));
                    }
                    else
                    {
                        newlampstuff.Add(string.Format("[LAMPCAT] {0}", toInsert));
                    }

                    if (!rgx.IsMatch(toInsert))
                    {
                        // Power and flux are formatted with the current culture.
                        toInsert = string.Format("{0} {1}W", toInsert, currLampData.Lamp.LampData.Power);
                    }

                    if (!rgx2.IsMatch(toInsert))
                    {
                        toInsert = string.Format("{0} {1}lm", toInsert, currLampData.Lamp.LampData.Flux);
                    }

                    if (hadTwo)
                    {
                        newlampstuff.Add(string.Format("[MORE] LAMP: {0}", toInsert));
                    }
                    else
                    {
                        newlampstuff.Add(string.Format("[LAMP] {0}", toInsert));
                    }
                }

                // Totals for the numeric block: load sums TotalLoad, lampCounter sums NoLamps, and
                // flux sums lamp count times correction factor times lamp flux. For example, two
                // lamps of 3000 lm at factor 0.9 add 5400.
                load += currLampData.Equip.TotalLoad;
                lampCounter += currLampData.Equip.NoLamps;

                // hadTwo turns true after the first entry, also after an entry that lacks Lamp or
                // Equip.
                hadTwo = true;
                flux += currLampData.Equip.NoLamps * currLampData.Equip.FluxCorrectionFactor * currLampData.Lamp.LampData.Flux;
            }

            if (newlampstuff.Count > 0)
            {
                // Rebuilt lamp lines take the place of the old ones; with no usable lamp, the
                // collected source lines go back at the same index.
                data.InsertRange(itemcounter, newlampstuff);
            }
            else
            {
                data.InsertRange(itemcounter, lampstuff);
            }

            // lumens is the total flux of all lamps, written later into the lumen field of the
            // numeric block.
            double lumens = flux;

            // two lines in IES all other digits into second one; I will read all into array and concat it later
            DoIESDimensions(ref leowidth, ref leoLength, ref cHeight, isRound, rotateIES);

            // Line with Tilt Information
            tiltArrayPosition = data.FindIndex(TiltLineFinder);

            // IF tilt is true Filedata is at posisition tiltposition+5 otherwise it is at tiltposiion +1
            int currentPosition;
            // TILT=INCLUDE is compared with the whole line, ignoring case. In that case the code
            // skips four lines of tilt data; otherwise the numbers begin right after the TILT
            // line.
            if (string.Compare("TILT=INCLUDE", data[tiltArrayPosition], true) == 0)
            {
                currentPosition = tiltArrayPosition + 5;
            }
            else
            {
                currentPosition = tiltArrayPosition + 1;
            }

            // read contents of dimension line
            string stringOfNumbers = data[currentPosition];

            // Split on empty space and parse all lines of dimension line
            string[] elements = stringOfNumbers.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            // More than one value on the line means the space-separated layout; a single value
            // means one number per line.
            if (elements.Length > 1)
            {
                // Complete line if line count <13
                if (elements.Length < 13)
                {
                    // IES usually puts the first ten values on one line and ballast factor,
                    // reserved value and watts on the next. When the two lines together give 13
                    // values, they are merged so the rebuilt line holds all 13.
                    string[] fromNextLine = data[currentPosition + 1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (elements.Length + fromNextLine.Length == 13)
                    {
                        string[] temp = new string[13];
                        int cnt = 0;

                        foreach (string item in elements)
                        {
                            temp[cnt] = item;
                            cnt += 1;
                        }

                        foreach (string item in fromNextLine)
                        {
                            temp[cnt] = item;
                            cnt += 1;
                        }

                        elements = temp;
                        // The merged second line is removed so the numbers appear once.
                        data.RemoveAt(currentPosition + 1);
                    }
                }

                // modify multiple lamp
                if (newlampstuff.Count > 0)
                {
                    // Number of Lamp Sources
                    elements[0] = lampCounter.ToString("0", CultureInfo.InvariantCulture);

                    // Lumen
                    elements[1] = lumens.ToString("0", CultureInfo.InvariantCulture);

                    // watts
                    elements[12] = load.ToString("0", CultureInfo.InvariantCulture);
                }

                // Without a model, the units field (index 6) becomes 2, metres. Width, length and
                // height take the DoIESDimensions results with up to three decimals, e.g. -0.3, or
                // 1.235 for 1.23456.
                if (!hasModel)
                {
                    // modify IES values
                    // Length from case
                    elements[6] = "2";        // in meter
                    elements[7] = leowidth.ToString("#0.###", CultureInfo.InvariantCulture);
                    elements[8] = leoLength.ToString("#0.###", CultureInfo.InvariantCulture);
                    elements[9] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                }

                // build new line
                data[currentPosition] = string.Join(" ", elements);
            }
            else
            {
                // One value per line
                currentPosition -= 1;

                // modify IES values
                // Number of Lamps
                if (newlampstuff.Count > 0)
                {
                    // In this layout currentPosition was moved back one, so offsets 1 to 13 match
                    // FixedIESLinesAfterTILT: +1 lamps, +2 lumens, +13 watts, +7 units and +8 to
                    // +10 dimensions.
                    data[currentPosition + 1] = lampCounter.ToString("0", CultureInfo.InvariantCulture);

                    // Lumen
                    data[currentPosition + 2] = lumens.ToString("0", CultureInfo.InvariantCulture);

                    // watts
                    data[currentPosition + 13] = load.ToString("0", CultureInfo.InvariantCulture);
                }

                if (!hasModel)
                {
                    // Length from case
                    data[currentPosition + 7] = "2";        // in meter
                    data[currentPosition + 8] = leowidth.ToString("#0.###", CultureInfo.InvariantCulture);
                    data[currentPosition + 9] = leoLength.ToString("#0.###", CultureInfo.InvariantCulture);
                    data[currentPosition + 10] = cHeight.ToString("#0.###", CultureInfo.InvariantCulture);
                }
            }

            // The extension is added only if targetFileName lacks it.
            if (!targetFileName.EndsWith(".ies", StringComparison.CurrentCultureIgnoreCase))
            {
                targetFileName += ".ies";
            }

            string fileNameWithPath;
            // Same drive-root handling as in WritePhotometryToLDT.
            if (Path.GetPathRoot(targetDir) != targetDir)
            {
                fileNameWithPath = Path.Combine(targetDir.TrimEnd('\\'), targetFileName);
            }
            else
            {
                fileNameWithPath = Path.Combine(targetDir, targetFileName);
            }

            // Written as ASCII, replacing an existing file of the same name.
            System.IO.File.WriteAllLines(fileNameWithPath, data.ToArray(), Encoding.ASCII);

            return System.IO.File.Exists(fileNameWithPath);
        }

        /// <summary>
        /// Zero-based line indexes of the fixed LDT header fields, up to the light source count;
        /// the code reads each index through GetHashCode.
        /// </summary>
        public enum FixedLdtLines
        {
            ManufName = 0,

            Type = 1,

            Symmetrie = 2,

            NumberCPlanes = 3,

            DistanceCPlanes = 4,

            NumberLumens = 5,

            DistanceLumens = 6,

            ProtocolNo = 7,

            ArtName = 8,

            ArtNo = 9,

            FileName = 10,

            DateOriginator = 11,

            CaseLength = 12,

            CaseWidth = 13,

            CaseHeight = 14,

            LeoLength = 15,

            LeoWidth = 16,

            C0 = 17,

            C90 = 18,

            C180 = 19,

            C270 = 20,

            PercentLowerFlux = 21,

            Effectivity = 22,

            FactorOpticalToUseLumens = 23,

            Tilt = 24,

            /// <summary>
            /// Index 25 holds the number of light sources; the six-line lamp blocks follow from
            /// index 26.
            /// </summary>
            NumberLamps = 25
        }

        /// <summary>
        /// Positions of the 13 values in a merged space-separated IES numeric line; they match the
        /// literal indexes 0, 1, 6 to 9 and 12 used in WritePhotometryToIES.
        /// </summary>
        public enum MultipleUseLinePos
        {
            NrLamps = 0,

            LumenPerLamp = 1,

            Multiplier = 2,

            NrVertAngles = 3,

            NrHorzAngles = 4,

            PhotType = 5,

            UnitsType = 6,

            Width = 7,

            Length = 8,

            Height = 9,

            BallastFactor = 10,

            Reserved = 11,

            Wattage = 12
        }

        /// <summary>
        /// Offsets of the same fields, one per line, counted from the line before the first number,
        /// which is why WritePhotometryToIES steps back one line in that layout.
        /// </summary>
        public enum FixedIESLinesAfterTILT
        {
            NrLamps = 1,

            LumenPerLamp = 2,

            Multiplier = 3,

            NrVertAngles = 4,

            NrHorzAngles = 5,

            PhotType = 6,

            UnitsType = 7,

            Width = 8,

            Length = 9,

            Height = 10,

            BallastFactor = 11,

            Reserved = 12,

            Wattage = 13,

            BeginVertAngles = 14
        }

        #endregion
    }
}
