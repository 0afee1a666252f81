/*
 * Each test gets a fresh password-protected catalogue file with an Article table. Its two rows are
 * Downlight (ID 1, released, Amount 10) and Spot (ID 2, Amount 20). m_Access stays open for the
 * whole test and is closed in Dispose before the file is deleted, while some tests open a second
 * connection to the same file. The tests cover connection state, parameter binding, insert ids,
 * affected-row counts, transactions, a missing file and refused commands.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Dial.Data.OleDatabases;
using Dial.Exceptions;
using Xunit;

/// <summary>
/// Part 003: the catalogue database layer (OleDatabaseAccess, OleDatabaseConnection, OleDatabaseCommand)
/// on a catalogue file made here.
/// </summary>
public class Part003Tests : IDisposable
{
    private readonly string m_Path = Path.Combine(Path.GetTempPath(), "Part003_" + Guid.NewGuid().ToString("N") + ".dxb");
    private readonly OleDatabaseAccess m_Access;

    public Part003Tests()
    {
        File.WriteAllBytes(m_Path, new byte[0]);
        m_Access = new OleDatabaseAccess(m_Path, "secret");
        m_Access.OpenDBConnection();
        m_Access.ExecuteDBNonQuery("CREATE TABLE Article (ID COUNTER PRIMARY KEY, Label TEXT(50), Released BIT, Amount LONG)", null, false);
        m_Access.ExecuteDBNonQuery("INSERT INTO Article (Label, Released, Amount) VALUES (\"Downlight\", True, 10)", null, false);
        m_Access.ExecuteDBNonQuery("INSERT INTO Article (Label, Released, Amount) VALUES (\"Spot\", False, 20)", null, false);
    }

    public void Dispose()
    {
        m_Access.CloseDBConnection();
        File.Delete(m_Path);
    }

    /// <summary>
    /// Takes flat triples of name, OleDbType and value, so ("Step", Integer, 5) gives one
    /// parameter; a length that isn't a multiple of three runs past the array.
    /// </summary>
    private static OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> Parameters(params object[] nameTypeValue)
    {
        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
        for (int i = 0; i < nameTypeValue.Length; i += 3)
        {
            parameters.Add(new OleDatabaseCommandParameter((string)nameTypeValue[i], (OleDbType)nameTypeValue[i + 1], nameTypeValue[i + 2]));
        }
        return parameters;
    }

    /// <summary>
    /// The cast expects Count(*) to come back as an Int32.
    /// </summary>
    private int Count()
    {
        return (int)m_Access.ExecuteScalarDBQuery("SELECT Count(*) FROM Article", null, false);
    }

    [Fact]
    public void OpenAndClose()
    {
        OleDatabaseAccess access = new OleDatabaseAccess(m_Path);
        access.OpenDBConnection();
        Assert.Equal(ConnectionState.Open, access.State);
        access.CloseDBConnection();
        Assert.Equal(ConnectionState.Closed, access.State);
    }

    [Fact]
    public void SelectWithParametersGivesJetTypes()
    {
        // The [Name:] placeholders take the parameters by name. Amount >= 5 matches both rows, and
        // the label narrows them to one, with lower-case "downlight" expected to match
        // "Downlight".
        DataTable table = m_Access.ExecuteDBQuery(
            "SELECT ID, Label, Released, Amount FROM Article WHERE Amount >= [MinAmount:] AND Label = [Label:]",
            Parameters("MinAmount", OleDbType.Integer, 5, "Label", OleDbType.VarWChar, "downlight"), false);

        Assert.Single(table.Rows);
        Assert.Equal(1, (int)table.Rows[0]["ID"]);
        Assert.Equal("Downlight", (string)table.Rows[0]["Label"]);
        Assert.True((bool)table.Rows[0]["Released"]);
        Assert.Equal(10, (int)table.Rows[0]["Amount"]);
    }

    [Fact]
    public void InsertGivesRowsAffectedAndNewId()
    {
        OleDatabaseConnection connection = new OleDatabaseConnection(m_Path, "");
        connection.Open();
        OleDatabaseCommand command = new OleDatabaseCommand(connection.Reference,
            "INSERT INTO Article (Label, Released, Amount) VALUES ([Label:], [Released:], [Amount:])",
            Parameters("Label", OleDbType.VarWChar, "Wall lamp", "Released", OleDbType.Boolean, true, "Amount", OleDbType.Integer, 30));

        Assert.Equal(1, (int)command.Execute());
        // The COUNTER field has given out 1 and 2, so the new row is expected to get 3.
        Assert.Equal(3, command.InsertedRecordId);
        command.Dispose();
        connection.Close();
        Assert.Equal(3, Count());
    }

    [Fact]
    public void UpdateAndDelete()
    {
        // Amount + 5 touches both rows, so 2 rows are affected and Spot goes from 20 to 25.
        Assert.Equal(2, m_Access.ExecuteDBNonQuery("UPDATE Article SET Amount = Amount + [Step:]", Parameters("Step", OleDbType.Integer, 5), false));
        Assert.Equal(25, (int)m_Access.ExecuteScalarDBQuery("SELECT Amount FROM Article WHERE ID = 2", null, false));

        Assert.Equal(1, m_Access.ExecuteDBNonQuery("DELETE Article.* FROM Article WHERE Article.ID = [ID:]", Parameters("ID", OleDbType.Integer, 1), false));
        Assert.Equal(1, Count());
    }

    [Fact]
    public void TransactionCommittedAndRolledBack()
    {
        m_Access.BeginTransaction();
        // These are the only calls here that pass true for the last argument, each made between
        // BeginTransaction and its end.
        m_Access.ExecuteDBNonQuery("DELETE FROM Article", null, true);
        // Rolling back brings both rows back; the committed delete at 917 then leaves one row.
        m_Access.RollBackTransaction();
        Assert.Equal(2, Count());

        m_Access.BeginTransaction();
        m_Access.ExecuteDBNonQuery("DELETE FROM Article WHERE ID = 2", null, true);
        m_Access.EndTransaction();
        Assert.Equal(1, Count());
    }

    [Fact]
    public void MissingDatabaseFileIsRefused()
    {
        OleDatabaseAccess access = new OleDatabaseAccess(m_Path + ".missing");
        // The refusal carries the file-system message, and 927 checks that no file was created.
        OleDatabaseException exception = Assert.Throws<OleDatabaseException>(() => access.OpenDBConnection());
        Assert.Contains("Could not find file", exception.Message);
        Assert.False(File.Exists(m_Path + ".missing"));
    }

    [Fact]
    public void CommandsThatAreRefused()
    {
        // Each execute method is expected to take only its own kind of statement, and an unknown
        // statement to fail with a message of its own.
        Assert.Throws<InvalidOperationException>(() => m_Access.ExecuteDBQuery("DELETE FROM Article", null, false));
        Assert.Throws<InvalidOperationException>(() => m_Access.ExecuteDBNonQuery("SELECT * FROM Article", null, false));
        Assert.Equal("Unknown command string type.",
            Assert.Throws<InvalidOperationException>(() => m_Access.ExecuteDBNonQuery("VACUUM Article", null, false)).Message);

        OleDatabaseConnection closed = new OleDatabaseConnection(m_Path, "");
        // The connection was never opened, so Execute must fail; the count at 941 confirms the
        // table is unchanged.
        OleDatabaseCommand command = new OleDatabaseCommand(closed.Reference, "SELECT * FROM Article");
        Assert.Equal("Database connection has to be open.", Assert.Throws<InvalidOperationException>(() => command.Execute()).Message);
        Assert.Equal(2, Count());
    }
}
