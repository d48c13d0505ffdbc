/*
 * Exercises the Sqlite wrapper, its dbTable reader and LTBezier on files in the test's own
 * persistent folder. Sqlite.Open keeps one instance per path in the SqliteInstance registry until
 * Close or CloseAllDB drops it. Execute runs at once unless the instance has a background writer,
 * which queues statements so the test must poll, and failing SQL gives empty reads instead of
 * throwing.
 */
using System;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    private string File(string name)
    {
        return Path.Combine(persistent, name);
    }

    [Fact]
    public void SqliteOpensOncePerFileSelectsExecutesAndCloses()
    {
        Sqlite db = Sqlite.Open(File("a.db"));
        // A path with no file yet still gives an instance, and the overlay reports the missing
        // file with its path.
        Assert.Contains("找不到DB->" + File("a.db"), Overlay());
        Assert.Same(db, Sqlite.Open(File("a.db")));
        db.Execute("CREATE TABLE t (a INTEGER, b TEXT)", true);
        db.Execute(Sqlite.ToInsertSql("t", "1", "'x'"), true);
        // A failing statement must not throw or stop the ones after it.
        db.Execute("NOT SQL", true);
        // With no background writer, Execute without true still runs at once, so the select below
        // sees this row.
        db.Execute(Sqlite.ToInsertSql("t", "2", "'no writer, so now'"));
        dbTable table = db.Select("SELECT * FROM t");
        Assert.True(table.Read() && table.getString("b") == "x" && table.Read() && table.getString("b") == "no writer, so now" && !table.Read());
        Assert.False(db.Select("NOT SQL").Read());
        Sqlite other = Sqlite.Open(File("b.db"));
        Sqlite.Close(File("a.db"));
        Assert.Null(Sqlite.SqliteInstance.GetInstance().GetSqlite(File("a.db")));
        // db itself is closed, so its select reads no rows even though the variable still holds
        // it.
        Assert.False(db.Select("SELECT * FROM t").Read());
        Sqlite.CloseAllDB();
        Assert.Null(Sqlite.SqliteInstance.GetInstance().GetSqlite(File("b.db")));
    }

    [Fact]
    public void QueuedStatementsAreWrittenByTheBackgroundWriter()
    {
        SqliteConnection connection = new SqliteConnection("Data Source=" + File("q.db"));
        connection.Open();
        Sqlite db = new Sqlite(connection, File("q.db"), true);
        db.Execute(Sqlite.ToInsertSql("t"));
        db.Execute("CREATE TABLE t (a INTEGER)");
        db.Execute(Sqlite.ToInsertSql("t", "1"));
        // The parts are joined after SET as given, so the space after a=2 keeps it apart from
        // WHERE.
        db.Execute(Sqlite.ToUpdateSql("t", "a=2 ", "WHERE a=1"));
        // Up to 30 polls 100 ms apart, about three seconds, for the writer to reach the update.
        for (int i = 0; i < 30 && !db.Select("SELECT a FROM t WHERE a=2").Read(); i++)
        {
            Thread.Sleep(100);
        }
        dbTable table = db.Select("SELECT a FROM t");
        Assert.True(table.Read() && table.getInt32("a") == 2 && !table.Read());
        db.Close();
    }

    [Fact]
    public void StatementBuildersAndPasswords()
    {
        Assert.Equal("INSERT INTO t VALUES(1,NULL,'a');", Sqlite.ToInsertSql("t", "1", "", "'a'"));
        Assert.Equal("", Sqlite.ToInsertSql("t"));
        Assert.Equal("UPDATE t SET a=1,b=2 WHERE id=3;", Sqlite.ToUpdateSql("t", "a=1,", "b=2 WHERE id=3"));
        Sqlite.SqliteInstance registry = Sqlite.SqliteInstance.GetInstance();
        Assert.Equal("", registry.GetDBPassword("unknown"));
        registry.SetDBPassword("p.db", "one");
        registry.SetDBPassword("p.db", "two");
        // A later password for the same file replaces the earlier one.
        Assert.Equal("two", registry.GetDBPassword("p.db"));
    }

    [Fact]
    public void TableReaderGetsEachTypeAndZeroOrEmptyForNullAndMissingColumns()
    {
        Sqlite db = Sqlite.Open(File("v.db"));
        db.Execute("CREATE TABLE v (i INTEGER, big TEXT, f REAL, s TEXT, n INTEGER);"
            + "INSERT INTO v VALUES (42, '5000000000', 1.5, 'text', NULL)", true);
        dbTable table = db.Select("SELECT * FROM v");
        Assert.True(table.Read());
        Assert.Equal(42, table.getInt32("i"));
        Assert.Equal(5000000000L, table.getInt64("big"));
        Assert.Equal(1.5f, table.getFloat("f"));
        Assert.Equal("text", table.getString("s"));
        // A NULL value and a missing column both read as 0 for numbers and "" for strings.
        Assert.Equal(0, table.getInt32("n") + table.getInt64("missing") + table.getFloat("n"));
        Assert.Equal("", table.getString("n") + table.getString("missing"));
        // Non-numeric text is not read as 0; parsing it throws.
        Assert.Throws<FormatException>(() => table.getInt32("s"));
        Assert.Equal(new[] { "i", "big", "f", "s", "n" }, table.getTable());
        Assert.True(table.isTable("big") && !table.isTable("Big"));
        table.Close();
        Assert.False(table.Read());
    }

    [Fact]
    public void BezierPointsAreEvenlySpacedAlongTheCurve()
    {
        // The two inner points sit near the start, so equal parameter steps would bunch up there;
        // x = 3u at each u shows the points are spaced by distance along the curve instead.
        LTBezier curve = new LTBezier(Vector3.zero, new Vector3(0.1f, 0), new Vector3(0.2f, 0), new Vector3(3, 0), 0.01f);
        Assert.Equal(3f, curve.length, 3);
        foreach (float u in new[] { 0f, 0.25f, 0.5f, 0.75f, 1f })
        {
            Assert.Equal(3f * u, curve.point(u).x, 2);
        }
    }
}
