/*
 * Base of the adapters that keep saved data: one JSON file at DataPath under
 * Application.persistentDataPath, read when the adapter is made (null when there is no file yet)
 * and written again by the adapter on each change.
 */
using System.IO;
using UnityEngine;

namespace MixyCreeps
{
    public abstract class SavedDataAdapter : IDataAdapter
    {
        protected SavedDataAdapter(string dataPath)
        {
            DataPath = dataPath;
        }

        public string DataPath { get; set; }

        private string FilePath => Path.Combine(Application.persistentDataPath, DataPath);

        protected T Read<T>() where T : class
        {
            return File.Exists(FilePath) ? JsonUtility.FromJson<T>(File.ReadAllText(FilePath)) : null;
        }

        protected void Write(object data)
        {
            File.WriteAllText(FilePath, JsonUtility.ToJson(data, true));
        }

        /// <summary>Nothing calls this: there is no earlier version to copy from.</summary>
        public void SetFromPreviousVersion<T>(T adapter) where T : IDataAdapter
        {
        }
    }
}
