using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Parses the cells of a config row into fields; numbers use the invariant culture ('.' decimal).
/// A blank number cell gives 0 and a blank bool cell false.
/// </summary>
public static class ResourceInitUtil
{
    public static void InitField(string cell, out string value)
    {
        value = cell;
    }

    public static void InitField(string cell, out int value)
    {
        int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    public static void InitField(string cell, out float value)
    {
        float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Takes "true"/"false" in any case, or a number where non-zero is true.
    /// </summary>
    public static void InitField(string cell, out bool value)
    {
        int number;
        if (!bool.TryParse(cell, out value) && int.TryParse(cell, out number))
        {
            value = number != 0;
        }
    }

    /// <summary>
    /// Cells start to end inclusive, leaving out the blank ones (and those past a row whose trailing
    /// blank cells were trimmed).
    /// </summary>
    public static void InitDefaultArray(string[] cells, int start, int end, out string[] values)
    {
        List<string> list = new List<string>();
        for (int i = start; i <= end; i++)
        {
            if (i < cells.Length && !string.IsNullOrWhiteSpace(cells[i]))
            {
                list.Add(cells[i]);
            }
        }
        values = list.ToArray();
    }

    public static void InitDefaultArray(string[] cells, int start, int end, out int[] values)
    {
        string[] texts;
        InitDefaultArray(cells, start, end, out texts);
        values = Array.ConvertAll(texts, text => { int value; InitField(text, out value); return value; });
    }

    /// <summary>
    /// One cell holding ','-separated items, e.g. "a,b,c".
    /// </summary>
    public static void InitShortArray(string cell, out string[] values)
    {
        values = cell.Split(',');
    }

    public static void InitShortArray(string cell, out float[] values)
    {
        values = Array.ConvertAll(cell.Split(','), text => { float value; InitField(text, out value); return value; });
    }

    /// <summary>
    /// One value of a user type read from cells start to end (width cells); null when they are all
    /// blank.
    /// </summary>
    public static void InitUserField<T>(string[] cells, int start, int end, int width, out T value) where T : BaseUserType, new()
    {
        T[] values;
        InitUserArray(cells, start, end, width, out values);
        value = values.Length > 0 ? values[0] : null;
    }

    /// <summary>
    /// Cells start to end in groups of width cells, each read by Init(cells, s, s + width - 1); a group
    /// whose cells are all blank is left out.
    /// </summary>
    public static void InitUserArray<T>(string[] cells, int start, int end, int width, out T[] values) where T : BaseUserType, new()
    {
        List<T> list = new List<T>();
        for (int s = start; s + width - 1 <= end; s += width)
        {
            string[] group;
            InitDefaultArray(cells, s, s + width - 1, out group);
            if (group.Length > 0)
            {
                T value = new T();
                value.Init(cells, s, s + width - 1);
                list.Add(value);
            }
        }
        values = list.ToArray();
    }
}
