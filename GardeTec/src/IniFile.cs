/*
 * Minimal INI reader that scans the file line by line for the [section] header and returns the
 * trimmed value of the first matching key= line inside that section, or null if there is none. The
 * file is read again on every call, and a missing file throws.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;

public class IniFile
{
    public string ReadValue(string filePath, string section, string key)
    {
        string value = null;
        string[] lines = File.ReadAllLines(filePath);

        bool isInTargetSection = false;

        foreach (string line in lines)
        {
            string trimmedLine = line.Trim();

            // Check if the line is a section header
            if (trimmedLine.StartsWith("[") && trimmedLine.EndsWith("]"))
            {
                // Leaving the target section, stop searching
                if (isInTargetSection)
                {
                    // The next header ends the target section, so keys in later sections,
                    // including repeats of the same section, are never matched.
                    break;
                }

                // Check if the current line is the target section
                if (trimmedLine.Equals($"[{section}]"))
                    isInTargetSection = true;
            }
            else if (isInTargetSection)
            {
                // Check if the current line contains the target key
                int separatorIndex = trimmedLine.IndexOf('=');
                // An index above zero skips lines with no '=' or lines that begin with '='.
                if (separatorIndex > 0)
                {
                    string currentKey = trimmedLine.Substring(0, separatorIndex).Trim();
                    string currentValue = trimmedLine.Substring(separatorIndex + 1).Trim();

                    // The key comparison is case-sensitive, and the first occurrence wins.
                    if (currentKey.Equals(key))
                    {
                        value = currentValue;
                        break;  // Found the target key, exit the loop
                    }
                }
            }
        }

        return value;
    }
}
