using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps values between sessions, one plain text file a name under Application.persistentDataPath.
/// </summary>
public static class SaveDataManager
{
    /// <summary>
    /// A null folder is the data path itself; a null extension is ".txt".
    /// </summary>
    public static void Save<T>(T value, string name, string folder, string extension)
    {
        string path = PathOf(name, folder, extension);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Gives defaultValue when nothing is saved under that name, and also when the file cannot be
    /// read as a T if defaultOnError is set.
    /// </summary>
    public static T Load<T>(string name, T defaultValue, string folder, string extension, bool defaultOnError)
    {
        string path = PathOf(name, folder, extension);
        if (!File.Exists(path))
            return defaultValue;
        try
        {
            return (T)Convert.ChangeType(File.ReadAllText(path), typeof(T), CultureInfo.InvariantCulture);
        }
        catch (FormatException) when (defaultOnError)
        {
            return defaultValue;
        }
    }

    private static string PathOf(string name, string folder, string extension)
    {
        return Path.Combine(Application.persistentDataPath, folder ?? "", name + (extension ?? ".txt"));
    }
}
