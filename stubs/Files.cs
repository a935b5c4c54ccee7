// Replacement for the host SDK's file helpers (Nova.SampleFrameWork.Utilities.Helper, Commom.Helper):
// folder listing, XmlSerializer and BinaryFormatter do the work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace Nova.SampleFrameWork.Utilities.Helper
{
    public static class FileHelper
    {
        /// <summary>
        /// Every file path under the folder, sub-folders included, in name order; empty for a missing folder.
        /// The folder's separators become this platform's, so a file is listed under one path however its
        /// folder was written.
        /// </summary>
        public static List<string> GetAllFilePath(string folder)
        {
            folder = folder.Replace('\\', Path.DirectorySeparatorChar);
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(path => path, StringComparer.Ordinal).ToList();
        }
    }

    public static class XmlHelper
    {
        /// <summary>
        /// Reads the XML file into data; false, with data left default, when the file is missing.
        /// </summary>
        public static bool DeSerializeData<T>(string path, out T data)
        {
            data = default(T);
            if (!File.Exists(path))
            {
                return false;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                data = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            return true;
        }
    }
}

namespace Commom.Helper
{
    /// <summary>
    /// Reads binary-serialized files.
    /// </summary>
    public class BinarySerialize<T>
    {
        /// <summary>
        /// Reads the file into data; false, with data unchanged, when the file is missing or unreadable.
        /// </summary>
        public bool DeSerialize(string path, ref T data)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    data = (T)new BinaryFormatter().Deserialize(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
