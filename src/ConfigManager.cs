using System;
using System.Collections.Generic;
using System.Reflection;
using Beacon.Logic;

/// <summary>
/// Reads each config table (Resources/Config/&lt;CfgClass&gt;) on first use and keeps its rows: all
/// of them in file order, and by ID where the class's static HasKey is true.
/// </summary>
public static class ConfigManager
{
    private class Table
    {
        public List<BaseResData> rows = new List<BaseResData>();
        public Dictionary<string, BaseResData> byID = new Dictionary<string, BaseResData>();
    }

    private static Dictionary<Type, Table> s_tables = new Dictionary<Type, Table>();

    /// <summary>
    /// Null for an unknown or null ID.
    /// </summary>
    public static T GetConfigByID<T>(string id) where T : BaseResData, new()
    {
        BaseResData row;
        if (id != null && GetTable<T>().byID.TryGetValue(id, out row))
        {
            return (T)row;
        }
        return null;
    }

    public static bool CheckConfigByID<T>(string id) where T : BaseResData, new()
    {
        return GetConfigByID<T>(id) != null;
    }

    public static List<T> GetConfigList<T>() where T : BaseResData, new()
    {
        return GetTable<T>().rows.ConvertAll(row => (T)row);
    }

    private static Table GetTable<T>() where T : BaseResData, new()
    {
        Table table;
        if (s_tables.TryGetValue(typeof(T), out table))
        {
            return table;
        }

        table = new Table();
        // The Cfg classes hide BaseResData.HasKey with their own static property.
        bool hasKey = (bool)typeof(T).GetProperty("HasKey", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
        List<string[]> lines = Config.Instance.Readfile(typeof(T).Name);
        if (lines != null)
        {
            foreach (string[] cells in lines)
            {
                // A trailing newline leaves a last row with one empty cell.
                if (cells.Length == 1 && cells[0] == "")
                {
                    continue;
                }
                T row = new T();
                row.FillData(string.Join("|", cells));
                table.rows.Add(row);
                if (hasKey)
                {
                    table.byID[row.ID] = row;
                }
            }
        }
        s_tables.Add(typeof(T), table);
        return table;
    }
}
