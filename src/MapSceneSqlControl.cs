/*
 * A singleton that keeps game progress in a local SQLite file under persistentDataPath. On Awake
 * it makes sure the file exists, copying it from the Android package's assets if it is absent, and
 * opens an SQLiteHelper. It then checks three tables against their declared columns, creating a
 * missing table or adding a missing column. Public methods read battle results and star totals,
 * and add to per-name counters through UpdateData, which updates a matching row or inserts one
 * built from the table's defaults. Callers quote text values with QuoteValue, while table names,
 * column names and expressions go into the SQL text directly.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using System.IO;
using UnityEngine.Networking;
using UnityEngine;

public class MapSceneSqlControl : MonoSingletonBase<MapSceneSqlControl>
{

    /// <summary>
    /// Declared schemas built by InitTables. UpdateData looks up insert defaults here by table
    /// name, so a table not listed never gets a row inserted.
    /// </summary>
    private List<Table> tables;

    #region 成员
    /// <summary>
    /// columns, columnTypes and defaultColumnValue are parallel arrays, and entry i of each
    /// describes the same column.
    /// </summary>
    class Table
    {
        public string tableName;
        public string[] columns;
        public string[] columnTypes;
        public string[] defaultColumnValue;
        public string key;
        public Table(string _tableName)
        {
            tableName = _tableName;
        }


        public Table GetCopy()
        {
            return new Table(string.Empty)
            {
                tableName = (string)tableName.Clone(),
                columns = (string[])columns.Clone(),
                columnTypes = (string[])columnTypes.Clone(),
                defaultColumnValue = (string[])defaultColumnValue.Clone(),
                key = (string)key.Clone(),
            };
        }

    }
    SQLiteHelper sql;
    string connectionStr;

    #endregion

    //将文本值转义后加上引号，用于拼接SQL
    static string QuoteValue(string value)
    {
        // Doubles embedded single quotes and wraps the result: O'Brien becomes 'O''Brien', and
        // null becomes ''.
        return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    void InitTables()
    {
        tables = new List<Table>();

        Table BattleInfo = new Table("BattlesInfo");
        BattleInfo.columns = new string[] { "ID", "Name", "AllDie", "Peace", "NoInjury", "CompleteNum" };
        // Types are passed to CreateTable as written, each at the same index as its column and
        // default.
        BattleInfo.columnTypes = new string[] { "string{30}", "string{30}", "INTEGER", "INTEGER","INTEGER", "INTEGER" };
        BattleInfo.defaultColumnValue = new string[] { string.Empty, string.Empty, "0", "0", "0", "0" };
        tables.Add(BattleInfo);

        Table CurrBattle = new Table("CurrBattle");
        CurrBattle.columns = new string[] { "Name", "Type", "Num"};
        CurrBattle.columnTypes = new string[] { "string{20}", "string{20}", "number(10)" };
        CurrBattle.defaultColumnValue = new string[] { string.Empty, "Item", "0" };
        tables.Add(CurrBattle);

        Table GameStatistics = new Table("GameStatistics");
        GameStatistics.columns = new string[] { "Name", "Type", "Num" };
        GameStatistics.columnTypes = new string[] { "string{20}", "string{20}", "number(10)" };
        GameStatistics.defaultColumnValue = new string[] { string.Empty, "Item", "0" };
        tables.Add(GameStatistics);


    }
    //更新所有的表数据
    void UpdateTableData()
    {
        for (int i = 0; i < tables.Count; i++)
        {
            CheckTableData(tables[i].tableName, tables[i].columns, tables[i].columnTypes, tables[i].defaultColumnValue);
        }
    }


    void InitSql()
    {
        
        // Created once and reused by every later query.
        if (sql==null)
        {
            GetConnStr();
            sql = new SQLiteHelper(connectionStr);
        }        
    }
    void GetConnStr()
    {
        //获取Sql的地址
        string targetPath = Application.persistentDataPath + "/" + "SurrealAdventuresDB.db";
        //在安卓打包时Asset中的文件放置在jar包中
        if (!File.Exists(targetPath))
        {
            //如果不存在则从Asset中拷贝一份
            WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + "SurrealAdventuresDB.db");
            while (!www.isDone)
            { }

            File.WriteAllBytes(targetPath, www.bytes);
        }

        // Connection string in the form expected by Mono.Data.Sqlite.
        connectionStr = "URI=file:" + targetPath;

    }
   
    //查询表是否存在并返回表结构，该方法可用来查表是否存在
    DataTable SelectTableInfo(string tableName)
    {
        InitSql();
        // Matches a row in sqlite_master only if the table exists. Its sql column holds the
        // table's CREATE statement, which CheckTableData searches.
        DataTable tableInfoResult = sql.ExecuteQueryDataTable("select * from sqlite_master where type = 'table' and name = " + QuoteValue(tableName));
        return tableInfoResult;
    }
    //检查sql的表是否与游戏中的表一致
    void CheckTableData(string tableName, string[] columns, string[] columnTypes, string[] defaultColumnValue)
    {
        try
        {
            print("begin select table " + tableName);
            DataTable tableInfoResult = SelectTableInfo(tableName);
            print(" select table " + tableName + "OK");

            // A column counts as present if its name appears anywhere in the stored CREATE
            // statement text.
            for (int i = 0; i < columns.Length; i++)
            {

                if (tableInfoResult != null && tableInfoResult.Rows.Count <= 0)
                {
                    print(" Not Find table  " + tableName + " Try Create new table");
                    sql.CreateTable(tableName, columns, columnTypes, defaultColumnValue);
                    print(" Not Find table  " + tableName + "  Create new table OK");
                }
                else if (!tableInfoResult.Rows[0]["sql"].ToString().Contains(columns[i]))
                {
                    print(" Not Find columns  " + columns[i] + " Try Create new Column");
                    sql.AddColumnToTable(tableName, columns[i], columnTypes[i], defaultColumnValue[i]);

                    print(" Not Find columns  " + columns[i] + "  Create Column table OK");
                }
            }


        }
        catch (System.Exception e)
        {
            // Any exception during the check, including a null result, leads to an attempt to
            // create the table.
            print(" select table " + tableName + "Exception:" + e + "\n\nTry to Create New Table");
            sql.CreateTable(tableName, columns, columnTypes, defaultColumnValue);
            print("Exception: \n\nTry to Create New Table OK");

        }

    }
    //将sql的读取类转换为DataTable类型
    DataTable TransToDataTable(SqliteDataReader dataReader)
    {
        DataTable temp = new DataTable();
        try
        {
            // Column types come from the reader, but every cell is stored as the value's string
            // form.
            for (int i = 0; i < dataReader.FieldCount; i++)
            {
                DataColumn dc = new DataColumn();
                dc.DataType = dataReader.GetFieldType(i);
                dc.ColumnName = dataReader.GetName(i);
                temp.Columns.Add(dc);

            }

            while (dataReader.Read())
            {
                DataRow dr = temp.NewRow();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    dr[i] = dataReader[i].ToString();
                }
                temp.Rows.Add(dr);
                dr = null;
            }
            dataReader.Close();


            return temp;
        }
        catch (System.Exception e)
        {
            // Rethrows with the same message and keeps the original as the inner exception.
            throw new System.Exception(e.Message, e);
        }
    }
    //更新表的数据
    void UpdateData(string tableName, string[] updateCol, string[] updateColValue, string key, string operation, string value)
    {
        try
        {
            InitSql();

            // With key Name, operation = and value 'Coin', this runs select * from GameStatistics
            // where Name='Coin'. The reader is closed before the next command.
            SqliteDataReader reader = sql.ExecuteQuery("select * from " + tableName + " where " + key + operation + value);
            bool hasRows = reader.HasRows;
            reader.Close();
            if (hasRows)
            {
                // updateColValue holds SQL expressions such as Num+3 rather than plain values.
                sql.UpdateValues(tableName, updateCol, updateColValue, key, operation, value);
                
            }
            else
            {

                // With no matching row, a new row is built from the table's defaults. The updated
                // columns take their expressions with the column read as its default, and the key
                // is overwritten.
                Table t = tables.Find(x => x.tableName == tableName);

                if (t != null)
                {
                    // Works on copies so the edits below leave the declared defaults unchanged.
                    string[] insertColumns = CloneHelper.DeepCopyByXmlSeri(t.columns);
                    string[] insertValues = CloneHelper.DeepCopyByXmlSeri(t.defaultColumnValue);

                    for (int i = 0; i < insertColumns.Length; i++)
                    {
                        insertValues[i] = QuoteValue(insertValues[i]);
                        for (int j = 0; j < updateCol.Length; j++)
                        {
                            if (insertColumns[i] == updateCol[j])
                            {
                                // Every occurrence of the column name in the expression becomes
                                // the quoted default. For SaveGameStatistics("Coin", 3) with no
                                // row, the defaults '', 'Item' and '0' become Name='Coin' (the
                                // key), Type='Item' and Num='0'+3.
                                insertValues[i] = updateColValue[j].Replace(updateCol[j], insertValues[i]);
                            }
                        }
                        if (insertColumns[i] == key)
                        {
                            insertValues[i] = value;
                        }
                    }
                     sql.InsertValues(tableName, insertColumns, insertValues);

                }
            }
        }
        catch (System.Exception e)
        {
            // A failure is only printed, and nothing is written.
            print("update " + tableName + " Exception:" + e);
        }

    }
    void InsertData(string tableName,string[] updateCol, string[] updateColValue)
    {        
         sql.InsertValues(tableName, updateCol, updateColValue);
    }
    /// <summary>
    /// Inserts the given row only when no row matches the key; an existing row is left untouched.
    /// </summary>
    void SelectBeforeMakeSureDataExist(string tableName, string[] updateCol, string[] updateColValue, string key, string operation, string value)
    {
        InitSql();

        SqliteDataReader reader =sql.ReadTable(tableName, new string[] {key}, new string[] {key}, new string[] { operation },new string[] { value });
        bool hasRows = reader.HasRows;
        reader.Close();

        if (hasRows)
        {

        }
        else
        {
            InsertData(tableName, updateCol, updateColValue);
        }
    }

    // Start is called before the first frame update
    void Awake()
    {
        // Runs before anything else so the file exists and the connection is open before the
        // tables are checked.
        GetConnStr();
        InitSql();
        InitTables();
        UpdateTableData();
    }
    private void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 获取关卡的BattleInfo数据
    /// </summary>
    /// <param name="BattleID"></param>
    /// <param name="battleName"></param>
    /// <returns></returns>
    public string[] GetBattleInfoData(string BattleID, string battleName)
    {

        // Makes sure the battle has a row with zero counters before it is read.
        SelectBeforeMakeSureDataExist("BattlesInfo", new string[6] {
            "ID", "Name", "AllDie", "Peace", "NoInjury", "CompleteNum"
        },
         new string[6] {
            QuoteValue(BattleID), QuoteValue(battleName), "0", "0", "0", "0"
        }, "ID", "=", QuoteValue(BattleID));

        InitSql();
        // Layout: [0] Name (reader column 1), [1] AllDie, [2] Peace, [3] NoInjury, [4]
        // CompleteNum. Every entry stays null if no row is found.
        string[] result = new string[5];

        SqliteDataReader sq = sql.ReadTable("BattlesInfo",
            new string[] { "ID", "Name", "AllDie", "Peace", "NoInjury", "CompleteNum" },
            new string[] { "ID" }, new string[] { "=" },
            new string[] { QuoteValue(BattleID) });
        if (sq.HasRows)
        {
            sq.Read();
            result[0] = sq[1].ToString();
            result[1] = sq["AllDie"].ToString()
                ;
            result[2] = sq["Peace"].ToString();
            result[3] = sq["NoInjury"].ToString();
            result[4] = sq["CompleteNum"].ToString();

        }
        else
        {
        }
        sq.Close();

        return result;

    }

    public int GetBattleStarsNum()
    {
        InitSql();
        int num = 0;
        // Each matching row adds its three flags; a row with AllDie=1, Peace=0 and NoInjury=1 adds
        // 2.
        DataTable resultTable = sql.ExecuteQueryDataTable("select * from BattlesInfo where AllDie>0 or Peace>0 or NoInjury>0 ");
        for (int i = 0; i < resultTable.Rows.Count; i++)
        {
            num = num + System.Convert.ToInt32(resultTable.Rows[i]["AllDie"].ToString());
            num = num + System.Convert.ToInt32(resultTable.Rows[i]["Peace"].ToString());
            num = num + System.Convert.ToInt32(resultTable.Rows[i]["NoInjury"].ToString());
        }

        return num;
    }

    public void SaveGameStatistics(string Name, int Num)
    {
        // Adds Num to the named counter. A missing row is created with Type 'Item' and Num
        // starting from 0.
        UpdateData("GameStatistics", new string[] { "Num" }, new string[] { "Num+" + Num }, "Name", "=", QuoteValue(Name));
    }

    public DataTable GetGameStatisticsByType(string Type)
    {
        if (sql==null)
        {

            InitSql();
            }
        SqliteDataReader sq = sql.ReadTable( "GameStatistics",new string[] { "Name","Type","Num" }, new string[] { "Type" },new string[] { "="}, new string[] {QuoteValue(Type)});
         DataTable dataTable = new DataTable();
        // Rows fill Name, Type and Num, and the ID column stays empty.
        dataTable.Columns.Add("ID");
        dataTable.Columns.Add("Name");
        dataTable.Columns.Add("Type");
        dataTable.Columns.Add("Num");
        while (sq.Read())
        {
            DataRow dr = dataTable.NewRow();

            dr["Name"] = sq["Name"].ToString();
            dr["Type"] = sq["Type"].ToString();
            dr["Num"] = sq["Num"].ToString();

            dataTable.Rows.Add(dr);
        }
        sq.Close();

        return dataTable;


    }

    public void SaveCurrBattleStatistics(string Name,int Num)
    {
        UpdateData("CurrBattle", new string[] { "Num" }, new string[] { "Num+"+Num }, "Name", "=", QuoteValue(Name));
    }
    public void ClearAllCurrBattleStatistics()
    {
        InitSql();
        // The update runs through ExecuteQuery, and its reader is closed straight away.
        sql.ExecuteQuery("update CurrBattle set Num = 0").Close();
    }

    /// <summary>
    /// 保存全局挑战信息
    /// </summary>
    /// <param name="battleId"></param>
    /// <param name="ItemType"></param>
    /// <param name="Num"></param>
    public void SaveBattleInfo(string battleId,string ItemType,int Num)
    {
        // ItemType serves as both the column and the expression, so ("b1", "Peace", 1) sets Peace
        // = Peace+1. It must be a BattlesInfo column. A missing row is inserted with ID 'b1', an
        // empty Name and Peace '0'+1.
        UpdateData("BattlesInfo", new string[] {  ItemType }, new string[] {  ItemType+"+"+Num }, "ID", "=", QuoteValue(battleId));

    }

    public void OnDestroy()
    {
        // Closes the connection when the singleton is destroyed.
        sql.CloseConnection();
    }
}
