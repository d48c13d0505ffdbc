/*
 * Wraps a SqliteDataReader so rows can be read by column name with typed getters. A missing column
 * or a NULL value gives 0 or an empty string instead of an error. Conversion errors are logged and
 * rethrown. Close releases the reader and can be called more than once, and the finalizer also
 * calls it.
 */
using UnityEngine;
using Mono.Data;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System;

/// <summary>
/// Database table
/// </summary>
public class dbTable
{
    SqliteDataReader mDr = null;

    public dbTable(SqliteDataReader dr)
    {
        Init(dr);
    }
    public dbTable()
    {
    }

    public void Init(SqliteDataReader dr)
    {
        mDr = dr;
    }

    ~dbTable()
    {
        Close();
    }

    /// <summary>
    /// Safe to call again, because the reader is cleared after closing.
    /// </summary>
    public void Close()
    {
        if (mDr != null)
        {
            mDr.Close();
            mDr = null;
        }
    }

    /// <summary>
    /// Linear, case-sensitive match on the column name. It returns -1 when the name is absent.
    /// </summary>
    private int getIndex(string column)
    {
        for (int i = 0; i < mDr.FieldCount; i++)
        {
            if (mDr.GetName(i).Equals(column))
            {
                return i;
            }
        }
        return -1;
    }

    public bool Read()
    {
        // With no reader there are no rows, so loops over Read simply don't run.
        if (mDr == null) return false;
        return mDr.Read();
    }

    /// <summary>
    /// Returns the column names, not row data, and an empty list when there is no reader.
    /// </summary>
    public List<string> getTable()
    {
        List<string> list = new List<string>();
        if (mDr != null)
        {
            for (int i = 0; i < mDr.FieldCount; i++)
            {
                list.Add(mDr.GetName(i));
            }
        }
        return list;
    }

    public bool isTable(string column)
    {
        return getIndex(column) != -1;
    }

    public int getInt32(string column)
    {
        try
        {
            int index = getIndex(column);
            if (index != -1 && !mDr.IsDBNull(index))
            {
                // The conversion path is chosen by the column's declared type name.
                string typeName = mDr.GetDataTypeName(index);
                switch (typeName)
                {
                    case "INTEGER": return mDr.GetInt32(index);
                    // A CHAR(1) value converts to its character code, so '1' gives 49, not 1.
                    case "CHAR(1)": return mDr.GetChar(index);
                    // Other types go through their text form, so "12" gives 12, and text that
                    // isn't an integer throws.
                    default: return int.Parse(mDr.GetValue(index).ToString());
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            // The error is logged and then rethrown, so callers still see the failure.
            throw;
        }
        return 0;
    }

    public long getInt64(string column)
    {
        try
        {
            int index = getIndex(column);
            if (index != -1 && !mDr.IsDBNull(index))
            {
                string typeName = mDr.GetDataTypeName(index);
                switch (typeName)
                {
                    case "INTEGER": return mDr.GetInt64(index);
                    case "CHAR(1)": return mDr.GetChar(index);
                    default: return long.Parse(mDr.GetValue(index).ToString());
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            throw;
        }
        return 0;
    }

    public float getFloat(string column)
    {
        try
        {
            int index = getIndex(column);
            if (index != -1 && !mDr.IsDBNull(index))
            {
                // float.Parse uses the current culture, so the decimal separator depends on it.
                return float.Parse(mDr[column].ToString());
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            throw;
        }
        return 0;
    }

    public string getString(string column)
    {
        try
        {
            int index = getIndex(column);
            if (index != -1 && !mDr.IsDBNull(index))
            {
                // Any non-NULL value is returned as its ToString text.
                return mDr[column].ToString();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            throw;
        }
        return "";
    }
}
