/*
 * Stores encrypted save data as one file per module under an app folder, writing on thread-pool
 * threads and reading synchronously. Callers build a SaveData, which opens the target file
 * immediately, and pass it to StartSaveJob. The worker encrypts the JSON with AES and writes it as
 * a length-prefixed string. ReadDataFromFile decrypts that file, or moves a value stored under the
 * same key in PlayerPrefs into a file. The folder path is static and is set only when the
 * singleton is constructed, so GetFullPath and SaveData depend on Instance having been accessed
 * first.
 */
using System.IO;
using System.Text;
using System.Threading;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;

namespace CoreScripts.DataManagement.SaveLoadManagement
{
    public class FileReadWriteSaveHelper
    {
        private static FileReadWriteSaveHelper _instance;
        private static string _pathToFileFolder;
        /// <summary>
        /// One delegate reused for every queued write.
        /// </summary>
        private readonly WaitCallback _callbackWrite = WriteSaveData;

        /// <summary>
        /// One pending write. The file is opened in the constructor on the calling thread, and the
        /// worker closes it after writing.
        /// </summary>
        public class SaveData
        {
            public string ModulName;
            public string RawJson;
            public string FilePass;
            public FileStream FileStream;

            public SaveData(string modulName, string rawJson, string filePass)
            {
                ModulName = modulName;
                RawJson = rawJson;
                FilePass = filePass;
                FileStream = File.Open(GetFullPath(modulName), FileMode.OpenOrCreate);
            }
        }

        public static FileReadWriteSaveHelper Instance
        {
            get { return _instance ?? (_instance = new FileReadWriteSaveHelper()); }
        }

        /// <summary>
        /// On Android the folder is the app's private "pFiles" directory, obtained through the
        /// current activity. If any Java call throws, the code logs a warning and uses
        /// Application.persistentDataPath instead.
        /// </summary>
        public FileReadWriteSaveHelper()
        {
            try
            {
                using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        _pathToFileFolder = currentActivity.Call<AndroidJavaObject>("getDir", "pFiles", 0).Call<string>("getAbsolutePath");
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(e.ToString());
                _pathToFileFolder = Application.persistentDataPath;
            }
        }

        public void StartSaveJob(SaveData saveData)
        {
            ThreadPool.QueueUserWorkItem(_callbackWrite, saveData);
        }

        /// <summary>
        /// Runs on a thread-pool thread and ignores anything that is not a SaveData.
        /// BinaryWriter.Write(string) adds a length prefix, which ReadDataFromFile relies on when
        /// it calls ReadString.
        /// </summary>
        private static void WriteSaveData(object data)
        {
            var saveData = data as SaveData;
            if (saveData != null)
            {
                var encryptedText = AES.Encrypt(saveData.RawJson, saveData.FilePass);
                var bw = new BinaryWriter(saveData.FileStream);
                bw.Write(encryptedText);
                bw.Flush();
                bw.Close();
                saveData.FileStream.Close();
            }
        }

        /// <summary>
        /// Returns the decrypted file content if the file exists. Otherwise it moves a PlayerPrefs
        /// entry with the same key into a file, and if there is none it returns an empty string.
        /// </summary>
        public string ReadDataFromFile(string modulName, string filePass)
        {
            var path = GetFullPath(modulName);
            if (File.Exists(path))
            {
                var fs = File.Open(path, FileMode.Open);
                var r = new BinaryReader(fs);
                var decryptedSave = AES.Decrypt(r.ReadString(), filePass);
                r.Close();
                fs.Close();
                return decryptedSave;
            }

            // The PlayerPrefs entry is decrypted, deleted from PlayerPrefs and rewritten as a file
            // in the background, so later reads find the file.
            if (PlayerPrefs.HasKey(modulName))
            {
                var decryptedSave = AES.Decrypt(PlayerPrefs.GetString(modulName), filePass);
                PlayerPrefs.DeleteKey(modulName);
                PlayerPrefs.Save();
                StartSaveJob(new SaveData(modulName, decryptedSave, filePass));
                return decryptedSave;
            }
            return string.Empty;
        }

        public void ClearSaveFile(string modulName)
        {
            var path = GetFullPath(modulName);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Files are named after the module with a ".kgs" extension, e.g.
        /// "common_component_player.kgs".
        /// </summary>
        private static string GetFullPath(string modulName)
        {
            return Path.Combine(_pathToFileFolder, modulName + ".kgs");
        }
    }
}
