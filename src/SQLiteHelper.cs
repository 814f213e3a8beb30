using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// Thin wrapper over one open SQLite connection. Table, column and type names are quoted as
/// identifiers; values and expressions handed in are SQL text already and go in as given.
/// </summary>
public class SQLiteHelper
{
    private SqliteConnection dbConnection;

    /// <summary>
    /// 打开数据库连接
    /// </summary>
    /// <param name="connectionString"></param>
    public SQLiteHelper(string connectionString)
    {
        dbConnection = new SqliteConnection(connectionString);
        dbConnection.Open();
    }

    //将名称加上双引号，用于拼接SQL
    static string QuoteName(string name)
    {
        // Quoting lets type names such as string{30} pass as names, e.g. "string{30}".
        return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
    }

    //将文本值转义后加上引号，用于拼接SQL
    static string QuoteValue(string value)
    {
        // A DEFAULT takes no parameter, so defaults are written as quoted text.
        return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    /// <summary>
    /// 执行SQL语句，返回读取器
    /// </summary>
    /// <param name="queryString"></param>
    /// <returns></returns>
    public SqliteDataReader ExecuteQuery(string queryString)
    {
        // Each query gets its own command, so an unclosed reader does not block the next one.
        SqliteCommand dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = queryString;
        return dbCommand.ExecuteReader();
    }

    /// <summary>
    /// 执行SQL语句，返回DataTable
    /// </summary>
    /// <param name="queryString"></param>
    /// <returns></returns>
    public DataTable ExecuteQueryDataTable(string queryString)
    {
        DataTable dataTable = new DataTable();
        using (SqliteDataReader reader = ExecuteQuery(queryString))
        {
            // Columns hold the values as read, so a text value in an INTEGER column does not throw.
            for (int i = 0; i < reader.FieldCount; i++)
            {
                dataTable.Columns.Add(reader.GetName(i), typeof(object));
            }
            while (reader.Read())
            {
                DataRow dr = dataTable.NewRow();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    dr[i] = reader.GetValue(i);
                }
                dataTable.Rows.Add(dr);
            }
        }
        return dataTable;
    }

    //执行不返回结果的SQL语句
    void ExecuteNonQuery(string queryString)
    {
        using (SqliteCommand dbCommand = dbConnection.CreateCommand())
        {
            dbCommand.CommandText = queryString;
            dbCommand.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// 创建表，表已存在时不做改动
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="colNames"></param>
    /// <param name="colTypes"></param>
    /// <param name="defaultValues"></param>
    public void CreateTable(string tableName, string[] colNames, string[] colTypes, string[] defaultValues)
    {
        // colNames, colTypes and defaultValues are parallel arrays matched by index.
        string queryString = "CREATE TABLE IF NOT EXISTS " + QuoteName(tableName) + " (";
        for (int i = 0; i < colNames.Length; i++)
        {
            if (i > 0)
            {
                queryString += ", ";
            }
            queryString += QuoteName(colNames[i]) + " " + QuoteName(colTypes[i]) + " DEFAULT " + QuoteValue(defaultValues[i]);
        }
        queryString += ")";
        ExecuteNonQuery(queryString);
    }

    /// <summary>
    /// 向表中添加一列
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="colName"></param>
    /// <param name="colType"></param>
    /// <param name="defaultValue"></param>
    public void AddColumnToTable(string tableName, string colName, string colType, string defaultValue)
    {
        // Rows already in the table read the default in the new column.
        ExecuteNonQuery("ALTER TABLE " + QuoteName(tableName) + " ADD COLUMN " + QuoteName(colName) + " " + QuoteName(colType) + " DEFAULT " + QuoteValue(defaultValue));
    }

    /// <summary>
    /// 插入一行数据
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="colNames"></param>
    /// <param name="values">已是SQL文本，如 'abc' 或 0</param>
    public void InsertValues(string tableName, string[] colNames, string[] values)
    {
        string queryString = "INSERT INTO " + QuoteName(tableName) + " (";
        for (int i = 0; i < colNames.Length; i++)
        {
            queryString += (i > 0 ? ", " : string.Empty) + QuoteName(colNames[i]);
        }
        queryString += ") VALUES (";
        for (int i = 0; i < values.Length; i++)
        {
            queryString += (i > 0 ? ", " : string.Empty) + values[i];
        }
        queryString += ")";
        ExecuteNonQuery(queryString);
    }

    /// <summary>
    /// 更新满足条件的行
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="colNames"></param>
    /// <param name="colValues">已是SQL表达式，如 Num+3</param>
    /// <param name="key"></param>
    /// <param name="operation"></param>
    /// <param name="value">已是SQL文本</param>
    public void UpdateValues(string tableName, string[] colNames, string[] colValues, string key, string operation, string value)
    {
        string queryString = "UPDATE " + QuoteName(tableName) + " SET ";
        for (int i = 0; i < colNames.Length; i++)
        {
            queryString += (i > 0 ? ", " : string.Empty) + QuoteName(colNames[i]) + " = " + colValues[i];
        }
        queryString += " WHERE " + QuoteName(key) + " " + operation + " " + value;
        ExecuteNonQuery(queryString);
    }

    /// <summary>
    /// 读取满足全部条件的行
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="items">要读取的列</param>
    /// <param name="colNames"></param>
    /// <param name="operations"></param>
    /// <param name="colValues">已是SQL文本</param>
    /// <returns></returns>
    public SqliteDataReader ReadTable(string tableName, string[] items, string[] colNames, string[] operations, string[] colValues)
    {
        // Items come back in the given order, so the reader can be indexed by position.
        string queryString = "SELECT ";
        for (int i = 0; i < items.Length; i++)
        {
            queryString += (i > 0 ? ", " : string.Empty) + QuoteName(items[i]);
        }
        queryString += " FROM " + QuoteName(tableName);
        for (int i = 0; i < colNames.Length; i++)
        {
            queryString += (i > 0 ? " AND " : " WHERE ") + QuoteName(colNames[i]) + " " + operations[i] + " " + colValues[i];
        }
        return ExecuteQuery(queryString);
    }

    /// <summary>
    /// 关闭数据库连接
    /// </summary>
    public void CloseConnection()
    {
        if (dbConnection != null)
        {
            dbConnection.Close();
            dbConnection = null;
        }
    }
}
