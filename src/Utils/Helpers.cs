using Newtonsoft.Json;
using System;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    /// <summary>
    /// Helper class
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Checks if is between minimum and maximum values specified.
        /// </summary>
        public static bool IsWithin(this double value, double minimum, double maximum)
        {
            // Both bounds are inclusive.
            return value >= minimum && value <= maximum;
        }

        /// <summary>
        /// Limits value inclusively, between min and max
        /// </summary>
        public static double LimitInclusive(this double value, double min, double max)
        {
            // If min is above max, the result is always max. For example, LimitInclusive(5, 0, 3)
            // gives 3 and LimitInclusive(-1, 0, 3) gives 0.
            return Math.Min(max, Math.Max(value, min));
        }

        /// <summary>
        /// Serialize some object into a xml file
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <param name="myobject">Object you would like to serialize</param>
        /// <param name="filename">Path and filename</param>
        public static bool Serialize<T>(object myobject, string filename)
        {
            try
            {
                XmlSerializer serializer;
                // The serializer is built from T, not from the runtime type of myobject, so
                // myobject must be a T.
                serializer = new XmlSerializer(typeof(T));
                using (StreamWriter wr = new StreamWriter(filename))
                {
                    serializer.Serialize(wr, myobject);
                }
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and reported as false, so no exception reaches
                // the caller.
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deserializes some object from a xml file
        /// </summary>
        /// <typeparam name="T">Type of object.</typeparam>
        /// <param name="filename">Path + filename</param>
        /// <param name="myobject">Resulted deserialized object returned with this.</param>
        public static bool Deserialize<T>(string filename, ref T myobject)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // myobject is left untouched when the file is missing or cannot be parsed.
                if (File.Exists(filename))
                {
                    using (StreamReader rd = new StreamReader(filename))
                    {
                        myobject = (T)serializer.Deserialize(rd);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Creates and returns a random temporary directory
        /// </summary>
        public static string GetTemporaryDirectory()
        {
            // A random name keeps separate calls from colliding. Nothing here deletes the
            // directory.
            string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }
        /// <summary>
        /// Gets (and if not exist creates) the Saves directory under the current directory.
        /// </summary>
        public static string SavesDirectory
        {
            get
            {
                // Resolved against the current working directory, which can differ from the
                // executable's folder.
                return Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "Saves")).FullName;
            }
        }
        ///<summary>
        ///Gets just the file name from a file path instead of the entire file path
        ///</summary>
        public static string GetFileName(string File)
        {
            return Path.GetFileName(File);
        }
        /// <summary>
        /// Serialize some object into a json file
        /// </summary>
        /// <param name="my_object">Object you would like to serialize</param>
        /// <param name="filename">Path and filename</param>
        public static bool JsonSerialize(object my_object, string filename)
        {
            try
            {
                JsonSerializer jsonSerializer = new JsonSerializer();
                // Null properties are left out of the JSON file.
                jsonSerializer.NullValueHandling = NullValueHandling.Ignore;
                using (StreamWriter sw = new StreamWriter(filename))
                {
                    using (JsonWriter jw = new JsonTextWriter(sw))
                    {
                        jsonSerializer.Serialize(jw, my_object);
                    }
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deserializes some object from a json file
        /// </summary>
        /// <typeparam name="T">Type of object.</typeparam>
        /// <param name="filename">Path + filename</param>
        public static object JsonDesSerialize<T>(string filename)
        {
            try
            {
                // Returns object, so callers must cast to T. Returns null on failure, after
                // showing a message box.
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(filename));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

    }
}
