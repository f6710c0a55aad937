// Stand-in for the ZPlayerPrefs plug-in: ints kept in a plain text file, one "key=value" a line, so
// they outlive the program. The file is the GAME_PREFS setting, else playerprefs.txt here.
using System;
using System.Collections.Generic;
using System.IO;

public static class ZPlayerPrefs
{
    public static string file = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt";
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values()
    {
        if (values == null)
        {
            values = new Dictionary<string, int>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] pair = line.Split('=');
                    values[pair[0]] = int.Parse(pair[1]);
                }
        }
        return values;
    }

    public static bool HasKey(string key)
    {
        return Values().ContainsKey(key);
    }

    public static int GetInt(string key)
    {
        int value;
        Values().TryGetValue(key, out value);
        return value;
    }

    public static void SetInt(string key, int value)
    {
        Values()[key] = value;
        var lines = new List<string>();
        foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
        File.WriteAllLines(file, lines);
    }
}
