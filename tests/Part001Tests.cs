/*
 * Each test builds two small OLE databases in its own temp folder and runs DBStructureCompare on
 * them. The template has an Article table with four fields and a Lamp table. The catalogue has
 * only Article with ID and Label, plus one row. xUnit makes a new instance for each test, so the
 * constructor and Dispose run around every test and each test gets fresh files. The tests check
 * the result flags, the coloured log lines, that a check-only run leaves the file's bytes
 * unchanged, and that a fixing run adds the missing parts with their defaults. They also check
 * saving the log as text and RTF, and how a missing database is reported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBStructureComparer;
using Dial.Data.OleDatabases;
using Xunit;

/// <summary>
/// Part 001: DBStructureCompare on a template catalogue and a catalogue that lacks a table and a field of it.
/// </summary>
public class Part001Tests : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens, so each instance gets a folder name of
    /// its own and parallel tests never share files.
    /// </summary>
    private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "Part001_" + Guid.NewGuid().ToString("N"));
    private readonly string m_Template;
    private readonly string m_ToCheck;

    public Part001Tests()
    {
        // The folder must exist before MakeDatabase writes its files into it.
        Directory.CreateDirectory(m_Folder);
        // Amount (with DEFAULT 0) and Made exist only in the template. The catalogue below also
        // has no Lamp table, which gives the two differences the tests expect.
        m_Template = MakeDatabase("Template.dxb",
            "CREATE TABLE Article (ID COUNTER PRIMARY KEY, Label TEXT(50), Amount LONG DEFAULT 0, Made DATETIME)",
            "CREATE TABLE Lamp (ID LONG PRIMARY KEY, Flux DOUBLE DEFAULT 0)");
        // The single "Spot" row lets CompareAddsMissingTableAndField see which values fields added
        // to an existing row receive.
        m_ToCheck = MakeDatabase("Catalogue.dxb",
            "CREATE TABLE Article (ID COUNTER PRIMARY KEY, Label TEXT(50))",
            "INSERT INTO Article (Label) VALUES (\"Spot\")");
    }

    public void Dispose()
    {
        // The delete is recursive, so it also removes the logs that the tests save next to the
        // databases.
        Directory.Delete(m_Folder, true);
    }

    private string MakeDatabase(string name, params string[] statements)
    {
        string path = Path.Combine(m_Folder, name);
        // An empty file is written at the path first. The connection is then opened on it and the
        // statements run one by one in the given order.
        File.WriteAllBytes(path, new byte[0]);
        OleDatabaseAccess access = new OleDatabaseAccess(path);
        access.OpenDBConnection();
        foreach (string statement in statements)
        {
            access.ExecuteDBNonQuery(statement, null, false);
        }
        // The connection is closed before the path is returned, so the comparer and the tests open
        // each database anew.
        access.CloseDBConnection();
        return path;
    }

    /// <summary>
    /// Returns true if any log entry's key, trimmed of surrounding whitespace, equals the line and
    /// its colour equals the given one. Trimming lets indented log lines match.
    /// </summary>
    private static bool Logged(Log log, string line, Color color)
    {
        return log.Any(entry => entry.Key.Trim() == line && entry.Value == color);
    }

    [Fact]
    public void CompareReportsMissingTableAndFieldAndChangesNothing()
    {
        // The bytes are read before the compare so the last assertion can show that a run with
        // false as the last argument writes nothing.
        byte[] before = File.ReadAllBytes(m_ToCheck);
        DBStructureCompare comparer = new DBStructureCompare();

        CompareResult result = comparer.Compare(m_Template, "", m_ToCheck, "", false);

        // The flags combine: Success together with DifferentTables (Lamp is missing) and
        // DifferentFields (Amount and Made are missing).
        Assert.Equal(CompareResult.Success | CompareResult.DifferentTables | CompareResult.DifferentFields, result);
        Assert.True(Logged(comparer.Log, "Table: Lamp NOT FOUND!", Color.Red));
        // Types appear as the log reports them, not as declared: LONG shows as [INT] and TEXT(50)
        // as [VARCHAR(255)].
        Assert.True(Logged(comparer.Log, "Field: [Amount] [INT] NOT FOUND!", Color.Red));
        Assert.True(Logged(comparer.Log, "Field: [Label] [VARCHAR(255)] Found!", Color.Green));
        Assert.Equal(before, File.ReadAllBytes(m_ToCheck));
    }

    [Fact]
    public void CompareAddsMissingTableAndField()
    {
        DBStructureCompare comparer = new DBStructureCompare();

        CompareResult result = comparer.Compare(m_Template, "", m_ToCheck, "", true);

        // The result is masked to the two Created flags, so any other flags it carries don't
        // affect the check.
        Assert.Equal(CompareResult.CreatedTables | CompareResult.CreatedFields, result & (CompareResult.CreatedTables | CompareResult.CreatedFields));
        Assert.True(Logged(comparer.Log, "Table created: Lamp", Color.Green));
        // A second compare with a new comparer, in check-only mode, must find nothing left to add.
        Assert.Equal(CompareResult.Identical | CompareResult.Success, new DBStructureCompare().Compare(m_Template, "", m_ToCheck, "", false));

        OleDatabaseAccess access = new OleDatabaseAccess(m_ToCheck);
        access.OpenDBConnection();
        // The existing row gets 0 for Amount from the template's DEFAULT 0. Made has no default,
        // so it stays DBNull.
        Assert.Equal(0, (int)access.ExecuteScalarDBQuery("SELECT Amount FROM Article WHERE Label = \"Spot\"", null, false));
        Assert.IsType<DBNull>(access.ExecuteScalarDBQuery("SELECT Made FROM Article WHERE Label = \"Spot\"", null, false));
        access.CloseDBConnection();
    }

    [Fact]
    public void SavedLogsHoldTheLinesOfTheLog()
    {
        DBStructureCompare comparer = new DBStructureCompare();
        comparer.Compare(m_Template, "", m_ToCheck, "", false);
        string text = Path.Combine(m_Folder, "log.txt");
        string rtf = Path.Combine(m_Folder, "log.rtf");

        // The path is passed by ref because SaveLog may change it. The .txt and .rtf extensions
        // lead to the two file formats checked below.
        Assert.True(comparer.SaveLog(ref text, false));
        Assert.True(comparer.SaveLog(ref rtf, false));

        // A key may span several lines, so each key is split at '\n' and a trailing '\r' is
        // removed to match File.ReadAllLines.
        string[] lines = comparer.Log.SelectMany(entry => entry.Key.Split('\n')).Select(l => l.TrimEnd('\r')).ToArray();
        Assert.Equal(lines, File.ReadAllLines(text));
        using (RichTextBox box = new RichTextBox())
        {
            box.LoadFile(rtf);
            // Trailing newlines are trimmed on both sides, so only the text itself is compared.
            Assert.Equal(string.Join("\n", lines).TrimEnd('\n'), box.Text.TrimEnd('\n'));
            string missing = "Table: Lamp NOT FOUND!";
            // Selecting the line makes SelectionColor report that range's colour, which must be
            // the red the log gave it.
            box.Select(box.Text.IndexOf(missing), missing.Length);
            Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
        }
    }

    [Fact]
    public void MissingDatabaseIsReportedAsConnectionError()
    {
        // Compare tells of the failed connection in a message box: close it when it shows.
        List<string> shown = new List<string>();
        // A Windows Forms timer ticks through the message loop, and the window Compare shows keeps
        // that loop running. Every 100 ms the timer records and closes each open form, so Compare
        // can return.
        using (Timer closer = new Timer { Interval = 100 })
        {
            closer.Tick += (sender, e) =>
            {
                // The forms are copied to a list first, because closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    shown.Add(form.GetType().Name);
                    form.Close();
                }
            };
            closer.Start();

            CompareResult result = new DBStructureCompare().Compare(m_Template, "", Path.Combine(m_Folder, "Missing.dxb"), "", true);

            // A failed connection gives only ErrorDuringConnection, without Success.
            Assert.Equal(CompareResult.ErrorDuringConnection, result);
        }
        Assert.NotEmpty(shown);
        // Even with adding switched on, the missing database is not created.
        Assert.False(File.Exists(Path.Combine(m_Folder, "Missing.dxb")));
    }

    [Fact]
    public void LogGetsNumberedNameWhenFileExists()
    {
        Log log = new Log();
        log.Add("Table: Lamp NOT FOUND!", true);
        string text = Path.Combine(m_Folder, "compare.txt");
        string rtf = Path.Combine(m_Folder, "compare.rtf");
        // Both names are taken in advance, so the saves must pick numbered names.
        File.WriteAllText(text, "earlier log");
        File.WriteAllText(rtf, "earlier log");

        Assert.True(log.SaveToTextFile(ref text, false));
        Assert.True(log.SaveToRtfFile(ref rtf, false));
        // With compare.txt and compare1.txt both present, the next save to the same name gets
        // compare2.txt.
        string second = Path.Combine(m_Folder, "compare.txt");
        Assert.True(log.SaveToTextFile(ref second, false));

        Assert.Equal(Path.Combine(m_Folder, "compare1.txt"), text);
        Assert.Equal(Path.Combine(m_Folder, "compare1.rtf"), rtf);
        Assert.Equal(Path.Combine(m_Folder, "compare2.txt"), second);
        // The earlier file keeps its content; the numbered names avoid overwriting it.
        Assert.Equal("earlier log", File.ReadAllText(Path.Combine(m_Folder, "compare.txt")));
    }
}
