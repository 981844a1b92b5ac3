/*
 * Opens one SQLite connection when constructed, and CloseSqlConnection closes it. Every public
 * call builds its SQL text through Command and then either runs it or returns a reader. The last
 * reader is kept in a field and closed by the next command, so callers must finish reading a
 * returned reader before they call this object again.
 */
using Mono.Data.Sqlite;

// A small SQLite helper over one open connection: values go in as parameters @p0, @p1..., table and column names as given.
public class DbAccess
{
    SqliteConnection connection;
    SqliteDataReader reader;

    public DbAccess(string connectionString)
    {
        connection = new SqliteConnection(connectionString);
        connection.Open();
    }

    /// <summary>
    /// Closing the kept reader first means at most one reader from this object stays open at a
    /// time. A reader the caller still holds becomes closed once any other method runs.
    /// </summary>
    SqliteCommand Command(string sql, string[] values)
    {
        if (reader != null && !reader.IsClosed)
            reader.Close();
        SqliteCommand cmd = connection.CreateCommand();
        cmd.CommandText = sql;
        // A null values array adds no parameters. Otherwise value i is bound as @p i, in array
        // order.
        for (int i = 0; values != null && i < values.Length; i++)
            cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
        return cmd;
    }

    void Execute(string sql, string[] values)
    {
        using (SqliteCommand cmd = Command(sql, values))
            cmd.ExecuteNonQuery();
    }

    public SqliteDataReader ReadFullTable(string tableName)
    {
        // The returned reader is also stored, so the next call on this object closes it.
        reader = Command("SELECT * FROM " + tableName, null).ExecuteReader();
        return reader;
    }

    public SqliteDataReader TabbleIsExist(string tableName)
    {
        // SQLite table names are unique, so the single row's column c holds either 0 or 1.
        reader = Command("SELECT count(*) AS c FROM sqlite_master WHERE type = 'table' AND name = @p0", new[] { tableName }).ExecuteReader();
        return reader;
    }

    public void CreateTable(string name, string[] colNames, string[] colTypes)
    {
        // colTypes must be at least as long as colNames. For example, ("t", {"id","name"},
        // {"INTEGER","TEXT"}) gives "CREATE TABLE t (id INTEGER, name TEXT)".
        string[] cols = new string[colNames.Length];
        for (int i = 0; i < cols.Length; i++)
            cols[i] = colNames[i] + " " + colTypes[i];
        Execute("CREATE TABLE " + name + " (" + string.Join(", ", cols) + ")", null);
    }

    public void InsertInto(string tableName, string[] values)
    {
        // Values are positional and fill the table's columns in declared order, so there must be
        // one value per column. For example, three values give "VALUES (@p0, @p1, @p2)".
        string[] names = new string[values.Length];
        for (int i = 0; i < names.Length; i++)
            names[i] = "@p" + i;
        Execute("INSERT INTO " + tableName + " VALUES (" + string.Join(", ", names) + ")", values);
    }

    public void UpdateInto(string tableName, string[] cols, string[] colsValues, string selectKey, string selectOperation, string selectValue)
    {
        string[] sets = new string[cols.Length];
        // The key value goes after the set values, so its parameter number is colsValues.Length.
        // For example, ("t", {"a","b"}, {"1","2"}, "id", "=", "7") gives "UPDATE t SET a = @p0, b
        // = @p1 WHERE id = @p2" with the values {1, 2, 7}.
        string[] values = new string[colsValues.Length + 1];
        for (int i = 0; i < sets.Length; i++)
            sets[i] = cols[i] + " = @p" + i;
        colsValues.CopyTo(values, 0);
        values[colsValues.Length] = selectValue;
        Execute("UPDATE " + tableName + " SET " + string.Join(", ", sets) + " WHERE " + selectKey + " " + selectOperation + " @p" + colsValues.Length, values);
    }

    public void Delete(string tableName, string[] cols, string operation, string[] colsValues)
    {
        // Every column is compared with the same operator, and the conditions are joined with AND.
        // For example, ({"a","b"}, "=") gives "a = @p0 AND b = @p1".
        string[] conds = new string[cols.Length];
        for (int i = 0; i < conds.Length; i++)
            conds[i] = cols[i] + " " + operation + " @p" + i;
        Execute("DELETE FROM " + tableName + " WHERE " + string.Join(" AND ", conds), colsValues);
    }

    public void CloseSqlConnection()
    {
        if (reader != null && !reader.IsClosed)
            reader.Close();
        connection.Close();
    }
}
