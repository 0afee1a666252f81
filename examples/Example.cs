using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PhotometryExport;
using Structure;

namespace Example
{
    /// <summary>
    /// The library as an outside caller uses it: opens a catalogue, exports its articles' photometries
    /// as LDT and IES files, and shows the additional infos of its first article in a window.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example.exe CATALOGUE OUTDIR");
                return 2;
            }
            string catalogue = Path.GetFullPath(args[0]);
            string outDir = Path.GetFullPath(args[1]);

            // the catalogue's articles
            DBA db = new DBA(catalogue);
            db.OpenDBConnection();
            List<int> articleIds = new List<int>();
            foreach (DataRow row in db.GetLuminaireTable(false).Rows)
            {
                articleIds.Add(Convert.ToInt32(row["ArticleNodeID"]));
            }
            if (articleIds.Count == 0)
            {
                db.CloseDBConnection();
                Console.Error.WriteLine("no articles in " + catalogue);
                return 1;
            }
            Article article = db.GetLuminaireUsingFileCache(articleIds[0], 0);
            db.CloseDBConnection();
            Console.WriteLine("{0} articles", articleIds.Count);

            // their photometries as LDT and as IES files
            PhotometryExporter exporter = new PhotometryExporter(catalogue);
            foreach (PhotometryType type in new[] { PhotometryType.LDT, PhotometryType.IES })
            {
                string target = Path.Combine(outDir, type.ToString());
                int written = exporter.ExportPhotometries(articleIds, 0, target, article.Manufacturer, type);
                Console.WriteLine("{0}: {1} files in {2}", type, written, target);
                foreach (string error in exporter.Errors.Keys)
                {
                    Console.WriteLine("  not written: " + error);
                }
            }

            // the additional infos (PDFs, pictures, texts) of the first article
            AddInfoPanel panel = new AddInfoPanel(catalogue);
            panel.LoadLuminaireContent(article);
            panel.Dock = DockStyle.Fill;
            Form form = new Form();
            form.Text = article.GetName(0) + " " + article.GetNumber(0);
            form.ClientSize = panel.Size;
            form.Controls.Add(panel);
            Application.Run(form);
            return 0;
        }
    }
}
