/*
 * Reads a whole text file into one string, giving an empty string when reading fails.
 */
using System;
using System.IO;

namespace HomePad_Launcher.Domain
{
    /// <summary>
    /// Class to read a data (text) file.
    /// </summary>
    public class TextFileReader
    {
        public virtual string Read(string path)
        {
            // Stays empty when the read throws, because the catch below discards every exception.
            string file = "";
            try
            {
                using(StreamReader streamReader = new StreamReader(path))
                {
                    file = streamReader.ReadToEnd();
                }
            }
            catch(Exception)
            {}
            return file;
        }
    }
}
