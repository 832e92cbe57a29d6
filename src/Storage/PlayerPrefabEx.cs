/*
 * Provides lazily created LeDataFile objects for two files under Application.persistentDataPath
 * and deletes those files on request.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Storage
{
    public static class PlayerPrefabEx
    {
        private static LeDataFile _prefabFile;

        public static LeDataFile PrefabFile
        {
            // Created on first access and then reused for the rest of the program's run.
            get { return _prefabFile ?? (_prefabFile = new LeDataFile(FileName)); }
        }

        private static LeDataFile _dataFile;

        public static LeDataFile ResDataFile
        {
            get { return _dataFile ?? (_dataFile = new LeDataFile(DataFileName)); }
        }

        private static readonly Hashtable PlayerPrefsHashtable = new Hashtable();
        private static readonly string FileName = Application.persistentDataPath + "/PlayerPrefs";
        private static readonly string DataFileName = Application.persistentDataPath + "/MtData";

        /// <summary>
        /// Deletes whichever of the two files exist. The cached LeDataFile objects are not reset.
        /// </summary>
        public static void CleanSavedData()
        {
            CleanPrefab();
            CleanResDataFile();
        }

        public static void CleanPrefab()
        {
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
        }

        public static void CleanResDataFile()
        {
            if (File.Exists(DataFileName))
            {
                File.Delete(DataFileName);
            }
        }
    }
}
