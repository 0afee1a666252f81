/*
 * Exercises part 011's helpers for outside callers against real temporary catalogues and a
 * loopback HTTP server. Each catalogue test makes a file with TestCatalogue.Create and opens a DBA
 * connection to seed nodes and texts. It closes that connection before calling the helper under
 * test and deletes the file at the end. The AddInfoPanel test puts the panel on a shown form and
 * reads its private designer controls by reflection. The NetHelper tests block on
 * ManualResetEvents that their completion handlers set, for at most ten seconds each, while
 * LocalServer answers from a background thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Structure;
using File = System.IO.File;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Part 011's jobs for outside callers: the additional-infos panel, language completion and search-criteria
    /// translations (LdiTableHelper), downloads (NetHelper).
    /// </summary>
    public class Part011LibraryTests
    {
        #region AddInfoPanel

        /// <summary>A control of the panel by its field name (the designer's fields are private).</summary>
        private static T Field<T>(AddInfoPanel panel, string name)
        {
            // The designer's controls are private instance fields, so they are read by reflection;
            // a misspelt name makes GetField return null and the test ends in a
            // NullReferenceException rather than a clear assertion.
            return (T)typeof(AddInfoPanel).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
        }

        /// <summary>
        /// Builds an additional-info file in language 0; the test pairs the internal names PDF1 and
        /// Pic1 with the panel's txtPDF1 and txtPic1 boxes.
        /// </summary>
        private static Structure.File AdditionalFile(byte[] content, string fileName, FileCategories category, string internalName)
        {
            Structure.File file = TestCatalogue.MakeFile(content, fileName, NodeSubTypes.AdditionalInfo, category);
            file.InternalName = internalName;
            file.LanguageID = 0;
            return file;
        }

        [Fact]
        public void AddInfoPanelLoadsAnArticlesAdditionalInfosAndSavesNothingWithoutLicence()
        {
            string path = TestCatalogue.Create();
            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            Article article = new Article("AI-1");
            article.SetName(0, "Panel light");
            Geometry luminaireCase = new Geometry();
            luminaireCase.NodeSubType = (int)NodeSubTypes.LuminaireCase;
            article.Geometries.Add(luminaireCase);
            // Only the first bytes of a PDF header are given; the panel test checks just the file
            // name shown, not the content.
            article.Files.Add(AdditionalFile(Encoding.ASCII.GetBytes("%PDF-1.4"), "datasheet.pdf", FileCategories.PDF, "PDF1"));
            article.Files.Add(AdditionalFile(TestCatalogue.Png(Color.Orange), "photo.png", FileCategories.Picture, "Pic1"));
            // The text uses info type AdditionalInformation1, which the panel shows in txtText1.
            LanguageDependentInformation text = new LanguageDependentInformation();
            text.ID = -1;
            text.DialDefined = 1;
            text.InformationTypeID = (int)LanguageDependentInfoTypes.AdditionalInformation1;
            text.Content = "Dimmable";
            article.LangDepInfos.Add(text);
            dba.SaveSimpleLuminaire(article, true);
            // The panel gets the article as reloaded from the catalogue, found by the ID the save
            // left on it, not the in-memory object that was saved.
            Article loaded = dba.GetLuminaireUsingFileCache(article.ID, 0);
            dba.CloseDBConnection();

            using (Form form = new Form())
            {
                // The panel is given only the catalogue path; the test's own connection is already
                // closed here.
                AddInfoPanel panel = new AddInfoPanel(path);
                int changes = 0;
                // Counts DataChanged raises so the test can check that one edit gives exactly one
                // event.
                panel.DataChanged += (sender, e) => changes++;
                form.Controls.Add(panel);
                // The form is shown and pending messages processed before LoadLuminaireContent;
                // the test keeps this order.
                form.Show();
                Application.DoEvents();
                panel.LoadLuminaireContent(loaded);

                Assert.Equal("datasheet.pdf", Field<TextBox>(panel, "txtPDF1").Text);
                Assert.Equal("photo.png", Field<TextBox>(panel, "txtPic1").Text);
                // 4 by 3 is the bitmap size TestCatalogue.Png draws, so the picture box holds the
                // stored image itself.
                Assert.Equal(new Size(4, 3), Field<PictureBox>(panel, "pic1").Image.Size);
                Assert.Equal("Dimmable", Field<TextBox>(panel, "txtText1").Text);
                // no licence key passes ToolLicense: the PDF, picture and text tabs are removed
                Assert.Empty(Field<TabControl>(panel, "tabInformation").TabPages);

                // a changed text (the picture choosers sit on the removed Pictures tab)
                Field<TextBox>(panel, "txtText1").Text = "Dimmable, DALI";
                // One assignment to the text box sets Changed and raises DataChanged once.
                Assert.True(panel.Changed);
                Assert.Equal(1, changes);

                // Save writes additional files and texts only with their licence features
                List<Structure.File> files = new List<Structure.File>(loaded.Files);
                panel.Save(loaded);
                Assert.Equal(files, loaded.Files);
                // The stored text is still "Dimmable": without the text feature the edited
                // "Dimmable, DALI" is not written back.
                Assert.Equal("Dimmable", loaded.LangDepInfos.Find(ldi => ldi.InformationTypeID == text.InformationTypeID).Content);
            }
            File.Delete(path);
        }

        #endregion

        #region LdiTableHelper

        [Fact]
        public void LdiTableHelperReportsAndFillsIncompleteLanguages()
        {
            string path = TestCatalogue.Create();
            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            // names and descriptions are in both languages, the number only in the catalogue's own
            Article article = TestCatalogue.AddArticle(dba, "Downlight", "DL-100");
            dba.CloseDBConnection();
            // 1036 has no texts at all; German has names and descriptions but no number.
            List<int> languages = new List<int> { TestCatalogue.German, 1036 };

            List<int> incomplete;
            // The return value counts the incomplete languages, and the out list names them: here
            // both, because the German number is missing.
            Assert.Equal(2, LdiTableHelper.GetIncompleteLanguages(LdiTableHelper.LanguageDependentTable.LanguageDependentInformation, languages, dba, out incomplete));
            Assert.Equal(languages, incomplete);

            // Filling German copies in what it lacks, so the count of filled texts is above zero.
            Assert.True(LdiTableHelper.FillLanguageDependentInfos(new List<int> { TestCatalogue.German }, dba) > 0);
            // After the fill only 1036 is left incomplete, since it was not in the list passed to
            // the fill.
            Assert.Equal(1, LdiTableHelper.GetIncompleteLanguages(LdiTableHelper.LanguageDependentTable.LanguageDependentInformation, languages, dba, out incomplete));
            Assert.Equal(new List<int> { 1036 }, incomplete);
            // the missing text is the catalogue's own; the German texts there stay
            dba.OpenDBConnection();
            Article german = dba.GetLuminaireUsingFileCache(article.ID, TestCatalogue.German);
            dba.CloseDBConnection();
            // The German number is the catalogue's own "DL-100", copied from language 0.
            Assert.Equal("DL-100", german.GetNumber(TestCatalogue.German));
            // The existing German name is kept, not overwritten by the language-0 name.
            Assert.Equal("Downlight (de)", german.GetName(TestCatalogue.German));
            // A second fill of German finds nothing missing and returns 0.
            Assert.Equal(0, LdiTableHelper.FillLanguageDependentInfos(new List<int> { TestCatalogue.German }, dba));
            File.Delete(path);
        }

        [Fact]
        public void LdiTableHelperImportsSearchCriteriaTranslationsFromAFile()
        {
            string path = TestCatalogue.Create();
            DBA dba = new DBA(path);
            dba.OpenDBConnection();
            // a lamp-type search criterion below the catalogue's node 2: its value (DCName) and name in English
            DesignCategory criterion = new DesignCategory((int)NodeSubTypes.DCLampType);
            // The node is created first so the criterion has an ID for its texts and the link
            // below.
            criterion.ID = dba.CreateNewNode(criterion.NodeType, criterion.NodeSubType, string.Empty, false);
            criterion.SetName(0, "Halogen");
            LanguageDependentInformation value = new LanguageDependentInformation();
            value.ID = -1;
            value.DialDefined = 1;
            value.InformationTypeID = (int)LanguageDependentInfoTypes.DCName;
            value.Content = "Halogen";
            criterion.LangDepInfos.Add(value);
            // DCName holds the English value "Halogen" that the import lines are matched against.
            dba.SaveLangDepInfoList(criterion, false);
            dba.CreateLink(2, TableNames.Node, criterion.ID, TableNames.Node, 0, false);
            dba.CloseDBConnection();

            // criterion;English value;language;translation - lines without a translation or too short are not counted,
            // a value the catalogue lacks is (there is nothing to update)
            string file = Path.GetTempFileName();
            // Trace: "halogen" matches the stored "Halogen" despite its case (counted); "Sodium"
            // is absent from the catalogue (counted); the 1036 line has only a blank translation
            // and the last line has two fields (neither counted), giving 2.
            File.WriteAllLines(file, new[] { "DCLampType;halogen;1031;Halogenlampe", "DCLampType;Sodium;1031;Natrium", "DCLampType;Halogen;1036; ", "DCLampType;Halogen" }, Encoding.UTF8);
            Assert.Equal(2, LdiTableHelper.UpdateSearchCriteriaFromFile(file, dba, Encoding.UTF8));

            DesignCategory found;
            dba.OpenDBConnection();
            // The criterion is looked up by type and its language-0 value, so this finds the node
            // updated from the file.
            Assert.True(dba.GetSearchCriterion("DCLampType", "Halogen", 0, false, out found));
            dba.CloseDBConnection();
            // Only the German name took the imported translation; the English name stays
            // "Halogen".
            Assert.Equal("Halogenlampe", found.GetName(TestCatalogue.German));
            Assert.Equal("Halogen", found.GetName(0));

            // the same from a text block: an existing translation is changed
            Assert.Equal(1, LdiTableHelper.UpdateSearchCriteriaFromText("DCLampType;Halogen;1031;Halogen-Glühlampe", dba));
            dba.OpenDBConnection();
            dba.GetSearchCriterion("DCLampType", "Halogen", 0, false, out found);
            dba.CloseDBConnection();
            Assert.Equal("Halogen-Glühlampe", found.GetName(TestCatalogue.German));
            File.Delete(file);
            File.Delete(path);
        }

        #endregion

        #region NetHelper

        /// <summary>
        /// A server on 127.0.0.1 that answers every request with the given bytes, after the given delay;
        /// with basic authentication it keeps the name of the user who asked last.
        /// </summary>
        private sealed class LocalServer : IDisposable
        {
            /// <summary>
            /// The listener is closed by Dispose, which also ends the loop of the answering thread.
            /// </summary>
            private readonly HttpListener m_Listener = new HttpListener();

            public string Url { get; private set; }

            public string LastUser { get; private set; }

            /// <summary>
            /// With Basic authentication HttpListener fills context.User, which gives LastUser;
            /// with the default Anonymous scheme LastUser stays null.
            /// </summary>
            public LocalServer(byte[] content, int delayMilliseconds, AuthenticationSchemes authentication = AuthenticationSchemes.Anonymous)
            {
                m_Listener.AuthenticationSchemes = authentication;
                // Binds a free loopback port first because an HttpListener prefix needs an
                // explicit port number.
                int port = FreePort();
                Url = "http://127.0.0.1:" + port + "/";
                m_Listener.Prefixes.Add(Url);
                m_Listener.Start();
                // The background thread does not keep the test process alive if the listener is
                // never closed.
                new Thread(() =>
                {
                    while (m_Listener.IsListening)
                    {
                        try
                        {
                            // GetContext blocks until a request arrives; once the listener is
                            // closed it throws, the empty catch swallows that, and IsListening
                            // then ends the loop.
                            HttpListenerContext context = m_Listener.GetContext();
                            LastUser = context.User != null ? context.User.Identity.Name : null;
                            // The delay comes before any response bytes, which leaves the
                            // cancellation test time to cancel while the request is still open.
                            Thread.Sleep(delayMilliseconds);
                            context.Response.ContentLength64 = content.Length;
                            context.Response.OutputStream.Write(content, 0, content.Length);
                            context.Response.Close();
                        }
                        catch { }
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Port 0 lets the operating system pick an unused port; the probe is stopped at once
            /// so the listener can bind that port.
            /// </summary>
            private static int FreePort()
            {
                System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                return port;
            }

            public void Dispose()
            {
                m_Listener.Close();
            }
        }

        [Fact]
        public void NetHelperDownloadsAFileAndAStream()
        {
            byte[] content = Encoding.ASCII.GetBytes("catalogue update index");
            // Basic authentication makes the server record the user name that NetHelper sends.
            using (LocalServer server = new LocalServer(content, 0, AuthenticationSchemes.Basic))
            {
                string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                NetHelper helper = new NetHelper();
                helper.UserName = "user";
                helper.Password = "secret";
                AsyncCompletedEventArgs fileDone = null;
                ManualResetEvent fileEvent = new ManualResetEvent(false);
                helper.DownloadFileCompleted += (s, e) => { fileDone = e; fileEvent.Set(); };
                helper.DownloadAsync(server.Url + "index.xml", target);
                // Waits at most ten seconds for DownloadFileCompleted; a false return means the
                // event never came.
                Assert.True(fileEvent.WaitOne(10000));
                Assert.Null(fileDone.Error);
                Assert.False(fileDone.Cancelled);
                Assert.Equal(content, File.ReadAllBytes(target));
                // The server saw the helper's UserName, so the credentials were sent with the
                // request.
                Assert.Equal("user", server.LastUser);

                DownloadDataCompletedEventArgs dataDone = null;
                ManualResetEvent dataEvent = new ManualResetEvent(false);
                helper.DownloadDataCompleted += (s, e) => { dataDone = e; dataEvent.Set(); };
                // The same helper is reused; the stream download reports through
                // DownloadDataCompleted, with the bytes in Result.
                helper.DownloadStreamAsync(server.Url + "index.xml");
                Assert.True(dataEvent.WaitOne(10000));
                Assert.Null(dataDone.Error);
                Assert.Equal(content, dataDone.Result);
            }
        }

        [Fact]
        public void NetHelperReportsACancelledDownload()
        {
            // The three-second server delay keeps the download pending when CancelDownloadAsync
            // runs right after it starts.
            using (LocalServer server = new LocalServer(new byte[] { 1, 2, 3 }, 3000))
            {
                NetHelper helper = new NetHelper();
                AsyncCompletedEventArgs done = null;
                ManualResetEvent doneEvent = new ManualResetEvent(false);
                helper.DownloadFileCompleted += (s, e) => { done = e; doneEvent.Set(); };
                helper.DownloadAsync(server.Url + "update.zip", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
                helper.CancelDownloadAsync();
                Assert.True(doneEvent.WaitOne(10000));
                // A cancelled download still raises DownloadFileCompleted, with Cancelled set.
                Assert.True(done.Cancelled);
            }
        }

        #endregion
    }
}
