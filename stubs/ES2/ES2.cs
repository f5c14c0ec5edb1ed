// Stand-in for Easy Save 2 (ES2): "file?tag=name" entries kept as invariant text, one file per save name under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    public static void Save<T>(T data, string id)
    {
        string tag;
        string file = split(id, out tag);
        Dictionary<string, string> entries = read(file);
        Array items = data as Array;
        // Values are kept as tab-separated invariant text lines, with arrays comma-joined, whereas
        // Easy Save 2 writes its own binary format.
        entries[tag] = items != null ? string.Join(",", items.Cast<object>().Select(text)) : text(data);
        write(file, entries);
    }

    // Throws when the tag is missing; callers check Exists first.
    public static T Load<T>(string id)
    {
        return (T)parse(entry(id), typeof(T));
    }

    public static T[] LoadArray<T>(string id)
    {
        string s = entry(id);
        return s.Length == 0 ? new T[0] : s.Split(',').Select(p => (T)parse(p, typeof(T))).ToArray();
    }

    // "file" tells whether the file exists, "file?tag=name" whether it holds that tag.
    public static bool Exists(string id)
    {
        string tag;
        string file = split(id, out tag);
        return tag == null ? File.Exists(path(file)) : read(file).ContainsKey(tag);
    }

    // "file" removes the file, "file?tag=name" only that tag.
    public static void Delete(string id)
    {
        string tag;
        string file = split(id, out tag);
        if (tag == null)
        {
            File.Delete(path(file));
            return;
        }
        Dictionary<string, string> entries = read(file);
        if (entries.Remove(tag))
        {
            write(file, entries);
        }
    }

    static string split(string id, out string tag)
    {
        int q = id.IndexOf("?tag=", StringComparison.Ordinal);
        tag = q < 0 ? null : id.Substring(q + 5);
        return q < 0 ? id : id.Substring(0, q);
    }

    static string path(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }

    static Dictionary<string, string> read(string file)
    {
        Dictionary<string, string> entries = new Dictionary<string, string>();
        if (File.Exists(path(file)))
        {
            foreach (string line in File.ReadAllLines(path(file)))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    entries[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }
        return entries;
    }

    static void write(string file, Dictionary<string, string> entries)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(path(file), entries.Select(e => e.Key + "\t" + e.Value));
    }

    static string entry(string id)
    {
        string tag;
        string file = split(id, out tag);
        string s;
        if (tag == null || !read(file).TryGetValue(tag, out s))
        {
            throw new KeyNotFoundException("ES2: no entry " + id);
        }
        return s;
    }

    static string text(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static object parse(string s, Type type)
    {
        return type.IsEnum ? Enum.Parse(type, s) : Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }
}
