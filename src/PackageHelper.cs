/*
 * Package and level records are kept in PlayerPrefs as JSON, one key each. Init lays any saved
 * record over the one from the data file and gives each level its key, which Level.SaveContext
 * writes under, so Init must run before any level is saved.
 */
using System;
using System.Text.Json;
using UnityEngine;
using Data;

public static class PackageHelper
{
    /// <summary>
    /// IncludeFields lets the serializer read and write the records' public fields, which it skips
    /// by default.
    /// </summary>
    static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// Loads the saved records of every package and level back over the data file's.
    /// </summary>
    public static void Init()
    {
        foreach (Package package in DataContainer<Data.Root>.Data.packageTables.packages)
        {
            package.record = Load(package.Key, package.record);
            if (IsHeader(package))
                continue;

            foreach (Level level in package.levelTables.levels)
            {
                // A package named Forest gives its level 3 the key Package.Forest.3.
                level.key = package.Key + "." + level.num;
                level.record = Load(level.key, level.record);
            }
        }
    }

    public static Package GetPackageByName(string name)
    {
        return Array.Find(DataContainer<Data.Root>.Data.packageTables.packages, package => package.name == name);
    }

    /// <summary>
    /// A header is a list title with no levels.
    /// </summary>
    public static bool IsHeader(Package package)
    {
        return package.levelTables == null;
    }

    internal static void Save(string key, object record)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(record, json));
        PlayerPrefs.Save();
    }

    static T Load<T>(string key, T record)
    {
        // Without a saved entry, the record from the data file stays.
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), json) : record;
    }
}
