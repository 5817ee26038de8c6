using System;
using System.Collections.Generic;

internal class PropertyResourceReader
{
    public static IDictionary<string, string> Parse(string text)
    {
        var dictionary = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(text))
        {
            return dictionary;
        }
        var lines = text.Split(
            ["\r\n", "\r", "\n"],
            StringSplitOptions.None);
        if (lines.Length < 1)
        {
            return dictionary;
        }
        foreach (var line in lines)
        {
            if (line.StartsWith("#"))
            {
                continue;
            }
            if (string.IsNullOrEmpty(line))
            {
                continue;
            }
            var parts = line.Split(['='], 2);
            if (parts.Length < 2)
            {
                continue;
            }
            string key = parts[0].Trim();
            string value = parts[1].Trim();
            if ((value.StartsWith("\"") && value.EndsWith("\"")) || (value.StartsWith("'") && value.EndsWith("'")))
            {
                value = value.Substring(1, value.Length - 1 - 1);
            }
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
        }
        return dictionary;
    }
}
