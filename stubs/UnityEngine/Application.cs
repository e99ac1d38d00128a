// Stand-in for UnityEngine.Application: the folder for save data, under the user's data folder or where UNITY_PERSISTENT_DATA_PATH points.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "HexFight");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
