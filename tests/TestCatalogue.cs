using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Dial.Data.OleDatabases;
using Structure;

namespace Tests
{
    /// <summary>
    /// A new catalogue for tests, made from Database/Catalogue.sql the way the README says (an empty file, each
    /// statement run through the Jet stand-in's OleDbCommand by part 003's OleDatabaseAccess, then DBA.ImportEnums
    /// and DBA.ImportNodeSubTypes), and articles saved into it through DBA's own save calls.
    /// The DBA passed to the Add methods must have its connection open.
    /// </summary>
    public static class TestCatalogue
    {
        /// <summary>The language the texts are also written in (German); 0 is the catalogue's own language.</summary>
        public const int German = 1031;

        /// <summary>Makes a new catalogue (with its type tables) in a new temporary file and gives its path.</summary>
        public static string Create()
        {
            return Create(Path.Combine(Path.GetTempPath(), "Catalogue_" + Guid.NewGuid().ToString("N") + ".dxb"), true);
        }

        /// <summary>Makes a new catalogue at the path; its type tables are filled when withTypes is set.</summary>
        public static string Create(string path, bool withTypes)
        {
            System.IO.File.WriteAllBytes(path, new byte[0]);
            OleDatabaseAccess access = new OleDatabaseAccess(path);
            access.OpenDBConnection();
            foreach (string statement in Statements())
            {
                access.ExecuteDBNonQuery(statement, null, false);
            }
            access.CloseDBConnection();
            if (withTypes)
            {
                DBA dba = new DBA(path);
                dba.OpenDBConnection();
                dba.ImportEnums(false);
                dba.ImportNodeSubTypes(false);
                dba.CloseDBConnection();
            }
            return path;
        }

        /// <summary>The statements of Database/Catalogue.sql (its "--" comment lines left out).</summary>
        public static List<string> Statements()
        {
            StringBuilder text = new StringBuilder();
            foreach (string line in System.IO.File.ReadAllLines(Path.Combine(TestPaths.Root, "Database", "Catalogue.sql")))
            {
                if (!line.TrimStart().StartsWith("--"))
                {
                    text.AppendLine(line);
                }
            }
            List<string> statements = new List<string>();
            foreach (string statement in text.ToString().Split(';'))
            {
                if (statement.Trim().Length > 0)
                {
                    statements.Add(statement.Trim());
                }
            }
            return statements;
        }

        /// <summary>An EULUMDAT (LDT) photometry of a rotationally symmetric luminaire (gamma 0/90/180).</summary>
        public static byte[] Ldt(string name, string number)
        {
            return Encoding.ASCII.GetBytes(
                "Test\r\n1\r\n1\r\n1\r\n0\r\n3\r\n90\r\nR1\r\n" + name + "\r\n" + number + "\r\n" + number + ".ldt\r\n\r\n" +
                "200\r\n200\r\n90\r\n180\r\n0\r\n0\r\n0\r\n0\r\n0\r\n100\r\n80\r\n1\r\n0\r\n" +
                "1\r\n1\r\nLED\r\n1000\r\n3000\r\n80\r\n10\r\n" +
                "0.5\r\n0.6\r\n0.7\r\n0.8\r\n0.9\r\n0.9\r\n1\r\n1\r\n1\r\n1\r\n" +
                "0\r\n0\r\n90\r\n180\r\n300\r\n120\r\n0\r\n");
        }

        /// <summary>A small PNG picture of one colour.</summary>
        public static byte[] Png(Color colour)
        {
            using (Bitmap bitmap = new Bitmap(4, 3))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(colour);
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>A file of the model: content, name, node sub type and category.</summary>
        public static Structure.File MakeFile(byte[] content, string fileName, NodeSubTypes subType, FileCategories category)
        {
            Structure.File file = new Structure.File(content);
            file.FileName = fileName;
            file.NodeSubType = (int)subType;
            file.FileCategory = (int)category;
            return file;
        }

        /// <summary>Saves a new group (sub type Group1) named in both languages (DBA.SaveGroup); gives its node id.</summary>
        public static int AddGroup(DBA dba, string name)
        {
            Group group = new Group();
            group.NodeSubType = (int)NodeSubTypes.Group1;
            LanguageDependentInformation ldi = new LanguageDependentInformation();
            ldi.DialDefined = 1;
            ldi.InformationTypeID = (int)LanguageDependentInfoTypes.Name;
            ldi.LangID = 0;
            ldi.Content = name;
            ldi.Translations[German] = name + " (de)";
            ldi.SaveTranslations = true;
            NumberedObject entry = new NumberedObject();
            entry.Content = ldi;
            group.ContentList.Add(entry);
            return dba.SaveGroup(group, true);
        }

        /// <summary>
        /// Saves a new lamp (DBA.SaveLamp): names in both languages, lamp data, a lamp maintenance factor and its LDT
        /// photometry file; gives its node id.
        /// </summary>
        public static int AddLamp(DBA dba, string name, double flux)
        {
            LampGeometry lamp = new LampGeometry();
            lamp.SetName(0, name);
            lamp.SetName(German, name + " (de)");
            lamp.LampData = new LampDataObj();
            lamp.LampData.Power = 18;
            lamp.LampData.Flux = flux;
            lamp.LampData.ColorIndex = 80;
            lamp.LampData.CorrectionFactor = 1;
            lamp.LampData.LifeTime = 50000;
            lamp.LampData.Voltage = 230;
            lamp.LampData.Manufacturer = "Lamp maker";
            lamp.LampData.ILCOS = "DSN";
            lamp.LampData.SocketType = "GU10";
            lamp.LampMFs.Add(new LampMF(-1, 10000, 0.9, 0.95));
            lamp.PhotometryFile = MakeFile(Ldt(name, name), name + ".ldt", NodeSubTypes.Photometry, FileCategories.LDC);
            Translate(lamp);
            return dba.SaveLamp(lamp, true);
        }

        /// <summary>
        /// Saves a new article (DBA.SaveSimpleLuminaire) and gives it with its ids: names, numbers and descriptions in both
        /// languages, a picture, a mounting, linked to the group (a new group named after the article when groupID is -1),
        /// a luminaire case, and a light emitting object with its LDT photometry and C-plane heights, an equipment and a
        /// new lamp.
        /// </summary>
        public static Article AddArticle(DBA dba, string name, string number, int groupID = -1)
        {
            Article article = new Article(number);
            article.Manufacturer = "ACME";
            article.SetName(0, name);
            article.SetName(German, name + " (de)");
            article.SetNumber(0, number);
            article.SetDescription(0, "A luminaire called " + name);
            article.SetDescription(German, "Eine Leuchte namens " + name);
            article.Picture = MakeFile(Png(Color.SteelBlue), number + ".png", NodeSubTypes.PictureProduct, FileCategories.Picture);
            Translate(article);

            Group group = new Group();
            group.ID = groupID == -1 ? AddGroup(dba, name + " family") : groupID;
            group.LinkOnly = true;
            article.Groups.Add(group);

            article.MountingNode = new Mounting();
            article.MountingNode.MountingHeight = 2.5;
            article.MountingNode.DefaultDistance = 1;
            article.MountingNode.MountingType = 1;
            article.MountingNode.DialDefined = 1;

            Geometry luminaireCase = new Geometry();
            luminaireCase.NodeSubType = (int)NodeSubTypes.LuminaireCase;
            luminaireCase.SizeX = 0.2;
            luminaireCase.SizeY = 0.2;
            luminaireCase.SizeZ = 0.09;
            article.Geometries.Add(luminaireCase);

            PhotometricGeometry surface = new PhotometricGeometry();
            surface.SizeX = 0.1;
            surface.SizeY = 0.1;
            surface.LumDistType = 1;
            surface.DimValue = 1;
            surface.FluxCorrectionFactor = 1;
            surface.HeightC0 = 0.01;
            surface.HeightC90 = 0.01;
            surface.HeightC180 = 0.01;
            surface.HeightC270 = 0.01;
            surface.LDC = MakeFile(Ldt(name, number), number + ".ldt", NodeSubTypes.Photometry, FileCategories.LDC);
            LampGeometry lamp = new LampGeometry();
            lamp.ID = AddLamp(dba, name + " lamp", 1000);
            lamp.LinkOnly = true;
            GeometryCombi lampCombi = new GeometryCombi();
            lampCombi.Geometries.Add(new Equipment(-1, 1, 18));
            lampCombi.Geometries.Add(lamp);
            GeometryCombi leoCombi = new GeometryCombi();
            leoCombi.Geometries.Add(surface);
            leoCombi.GeometryCombis.Add(lampCombi);
            article.GeometryCombis.Add(leoCombi);

            dba.SaveSimpleLuminaire(article, true);
            return article;
        }

        /// <summary>Marks the object's texts to be saved in all their languages.</summary>
        private static void Translate(BasicObject item)
        {
            foreach (LanguageDependentInformation ldi in item.LangDepInfos)
            {
                ldi.SaveTranslations = true;
            }
        }
    }
}
