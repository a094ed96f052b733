/*
 * A package groups levels and keeps a saved record under "Package." plus its name; a null
 * levelTables marks it as a header.
 */
using System;

namespace Data
{
    public class Package
    {
        public string name;
        public string iap;
        public PackageRecord record = new PackageRecord();
        public LevelTables levelTables;

        public bool isAllLevelLocked
        {
            // An empty level array counts as all locked, since no level fails the test.
            get { return Array.TrueForAll(levelTables.levels, level => level.record.locked); }
        }

        internal string Key
        {
            get { return "Package." + name; }
        }

        public void SaveContext()
        {
            PackageHelper.Save(Key, record);
        }
    }

    public class PackageRecord
    {
        public bool locked;
        public bool gotHint;
    }

    public class LevelTables
    {
        public Level[] levels;
    }
}
