/*
 * Wraps one SQLite connection per database file. SqliteInstance acts as a lazily created registry
 * that opens a file once and hands back the same wrapper on later Open calls. Select runs queries
 * under a lock on the connection. Execute runs write statements directly or, when the wrapper was
 * built with a background thread, queues them for OnThreadUpdate to run in a batch once a second.
 * Wrappers made through Open never start that thread. ToInsertSql and ToUpdateSql build statement
 * text by plain concatenation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;

internal class Sqlite
{
    private Thread m_thread;
    private bool m_IsThreadRuntime;
    private bool m_IsCopyDB;
    private SqliteConnection _SqlConn;

    public static event Action<Sqlite> onExecute;

    private string m_File = "DataBase.db";
    private Queue<string> m_ExecuteQueue = new Queue<string>();

    /// <summary>
    /// With isThread true, the worker starts at once and runs until Close clears m_IsThreadRuntime.
    /// The flag is checked once per loop, so the worker can take up to a second to stop.
    /// </summary>
    public Sqlite(SqliteConnection sqlConn, string file, bool isThread)
    {
        m_File = file;
        _SqlConn = sqlConn;
        if (isThread)
        {
            m_IsThreadRuntime = true;
            m_thread = new Thread(new ThreadStart(OnThreadUpdate));
            m_thread.Start();
        }
    }

    ~Sqlite()
    {
        Close();
    }

    public static Sqlite Open(string file)
    {
        return SqliteInstance.GetInstance().Open(file);
    }

    public static void Close(string file)
    {
        SqliteInstance.GetInstance().Close(file);
    }

    public static void CloseAllDB()
    {
        SqliteInstance.GetInstance().Close();
    }

    public dbTable Select(string sql)
    {
        dbTable table = new dbTable();
        try
        {
            if (_SqlConn != null)
            {
                // Locking the connection keeps this query from interleaving with a batch the
                // worker runs on the same connection.
                lock (_SqlConn)
                {
                    SqliteCommand command = new SqliteCommand(sql, _SqlConn);
                    SqliteDataReader reader = command.ExecuteReader();
                    if (reader != null)
                    {
                        table.Init(reader);
                    }
                    command.Dispose();
                }
            }
        }
        catch (Exception e)
        {
            // On any failure, the error and the statement are logged, and the dbTable created
            // above is still returned, so callers never get null.
            Debug.LogError(e.Message + "sql 语句:{" + sql + "}");
        }
        return table;
    }

    /// <summary>
    /// With isExecute false on an instance with the background thread, the statement is only
    /// queued and runs when OnThreadUpdate drains the queue; otherwise it runs now. A direct run
    /// logs any SQL error.
    /// </summary>
    public void Execute(string sql, bool isExecute = false)
    {
        if (_SqlConn == null)
        {
            return;
        }
        // The queue lock orders enqueues against the worker's drain, so no statement is lost or
        // taken twice.
        lock (m_ExecuteQueue)
        {
            if (!isExecute && m_IsThreadRuntime)
            {
                m_ExecuteQueue.Enqueue(sql);
                return;
            }
            try
            {
                SqliteCommand command = new SqliteCommand(sql, _SqlConn);
                if (command != null)
                {
                    command.ExecuteNonQuery();
                    command.Dispose();
                    command = null;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "sql 语句:{" + sql + "}");
            }
            if (m_ExecuteQueue.Count == 0)
            {
                m_IsCopyDB = true;
            }
        }
    }

    public void Close()
    {
        if (_SqlConn != null)
        {
            // Clearing this flag lets the worker loop exit after its current sleep. The null check
            // above makes repeat calls do nothing, such as the finalizer running after an explicit
            // Close.
            m_IsThreadRuntime = false;
            m_thread = null;
            _SqlConn.Dispose();
            _SqlConn.Close();
            SqliteConnection.ClearPool(_SqlConn);
            _SqlConn = null;
        }
    }

    public static string ToInsertSql(string table, params string[] data)
    {
        if (data.Length == 0)
        {
            return "";
        }
        string values = "";
        for (int i = 0; i < data.Length; i++)
        {
            // Empty strings become NULL and other values go in verbatim, so string values must
            // carry their own quotes: ("t", "1", "", "'a'") gives INSERT INTO t
            // VALUES(1,NULL,'a');. Passing no values gives an empty string.
            if (data[i].Length == 0)
            {
                values += "NULL";
            }
            else
            {
                values += data[i];
            }
            if (i < data.Length - 1)
            {
                values += ",";
            }
        }
        return string.Format("INSERT INTO {0} VALUES({1});", table, values);
    }

    public static string ToUpdateSql(string table, params string[] data)
    {
        // Pieces are joined with no separator, so callers supply the commas and any WHERE clause:
        // ("t", "a=1,", "b=2", " WHERE id=3") gives UPDATE t SET a=1,b=2 WHERE id=3;.
        string sql = "UPDATE " + table + " SET ";
        for (int i = 0; i < data.Length; i++)
        {
            sql += data[i];
        }
        sql += ";";
        return sql;
    }

    private void OnThreadUpdate()
    {
        while (m_IsThreadRuntime)
        {
            string sql = "";
            lock (m_ExecuteQueue)
            {
                // Drains everything queued into one batch and adds a semicolon after any statement
                // that lacks one, e.g. "A" then "B;" becomes "A;B;", so one ExecuteNonQuery runs
                // them all.
                while (m_ExecuteQueue.Count > 0)
                {
                    sql += m_ExecuteQueue.Dequeue();
                    if (sql.Length > 0 && sql[sql.Length - 1] != ';')
                    {
                        sql += ";";
                    }
                }
            }
            // The queue lock is released before the batch runs, so callers can keep enqueueing
            // while the connection is busy.
            lock (_SqlConn)
            {
                if (sql != null && sql.Length != 0)
                {
                    try
                    {
                        SqliteCommand command = new SqliteCommand(sql, _SqlConn);
                        if (command != null)
                        {
                            command.ExecuteNonQuery();
                            command.Dispose();
                            command = null;
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is logged with the whole batch text. The statements were
                        // already dequeued, so they are not retried.
                        Debug.LogError(e.Message + "sql 语句:{" + sql + "}");
                    }
                    m_IsCopyDB = true;
                }
            }
            Thread.Sleep(1000);
        }
    }

    public class SqliteInstance
    {
        private static SqliteInstance instance;
        private bool m_IsSaveSqlite;

        public static SqliteInstance GetInstance()
        {
            if (instance == null)
            {
                instance = new SqliteInstance();
            }
            return instance;
        }

        public Sqlite Open(string file)
        {
            // A missing file only produces an on-screen message, and the open attempt still goes
            // ahead.
            if (!File.Exists(file))
            {
                GUIManager.Instance.ShowMsg("找不到DB->" + file);
            }
            Sqlite sqlite = null;
            try
            {
                // Paths are used as keys exactly as given, so one file reached through two
                // different path strings gets two connections.
                if (_Dic.ContainsKey(file))
                {
                    sqlite = _Dic[file];
                }
                else
                {
                    SqliteConnection connection = new SqliteConnection("Data Source=" + file);
                    if (connection != null)
                    {
                        connection.Open();
                        sqlite = new Sqlite(connection, file, false);
                        _Dic.Add(file, sqlite);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and shown, then rethrown, so the caller still receives the
                // exception.
                Debug.LogError("打开 sqlite 失败 Errer: " + e.Message + "----> dbPath: " + file);
                GUIManager.Instance.ShowMsg("errer 获取存档位置失败 :" + e.Message);
                throw;
            }
            return sqlite;
        }

        public Sqlite GetSqlite(string file)
        {
            if (_Dic.ContainsKey(file))
            {
                return _Dic[file];
            }
            return null;
        }

        public void Close(string file)
        {
            if (_Dic.ContainsKey(file))
            {
                _Dic[file].Close();
                _Dic.Remove(file);
            }
        }

        public void Close()
        {
            // Closes every cached wrapper, empties the cache and clears all connection pools, so a
            // later Open makes fresh connections.
            foreach (KeyValuePair<string, Sqlite> pair in _Dic)
            {
                pair.Value.Close();
            }
            _Dic.Clear();
            SqliteConnection.ClearAllPools();
        }

        public void SetDBPassword(string db, string password)
        {
            if (_dbPassword.ContainsKey(db))
            {
                _dbPassword[db] = password;
                return;
            }
            _dbPassword.Add(db, password);
        }

        public string GetDBPassword(string db)
        {
            // Returns an empty string for a database with no stored password.
            string password = "";
            _dbPassword.TryGetValue(db, out password);
            if (string.IsNullOrEmpty(password))
            {
                password = "";
            }
            return password;
        }

        private Dictionary<string, Sqlite> _Dic = new Dictionary<string, Sqlite>();
        private Dictionary<string, string> _dbPassword = new Dictionary<string, string>();
    }
}
