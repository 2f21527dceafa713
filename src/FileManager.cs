using System;
using System.Text;
using System.IO;
using System.Windows;

namespace MengerSpongeClipping
{
    /// <summary>
    /// The settings file format is one line with the MD5 hex of the ASCII settings, followed by the
    /// settings text.
    /// </summary>
    public static class FileManager
    {
        /// <summary>
        /// Write a file to the settings to file.
        /// The settings were encoded in a string variable
        /// Make sure you test for errors
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="fileName"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public static bool WriteFile(string settings, string fileName, out string errorMsg)
        {
            errorMsg = string.Empty;
            // The writer is created inside the try, so a bad path or an access error returns false
            // with its message.
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(fileName))
                {
                    // The hash is taken over the ASCII bytes. Any non-ASCII character is encoded
                    // as '?', so the hash covers what ASCII produces, not the exact string that is
                    // written.
                    byte[] sourceBytes = Encoding.ASCII.GetBytes(settings);
                    byte[] hash = HashUtil.ComputeHash(sourceBytes);
                    string md5 = HashUtil.GetHashString(hash);
                    streamWriter.WriteLine(md5);
                    // Write, not WriteLine, is used, so no line break follows the settings and the
                    // reader gets back the same text that was hashed.
                    streamWriter.Write(settings);
                }
            } catch (Exception ex)
            {
                errorMsg = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read a settings file, will not update any fields.
        /// Make sure you test for errors
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="fileName"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public static bool ReadFile(out string settings, string fileName, out string errorMsg, out int settingsFileVersion)
        {
            settings = string.Empty;
            errorMsg = string.Empty;
            settingsFileVersion = 1;
            // A missing file returns false with its message.
            StreamReader streamReader;
            try
            {
                streamReader = new StreamReader(fileName);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return false;
            }
            using (streamReader)
            {
                string line;
                int i = 0;
                string md5Hash = string.Empty;
                // Line 0 is the hash. Every later line replaces settings, so only the last line is
                // hashed and returned, and each line must pass the field-count check.
                while ((line = streamReader.ReadLine()) != null)
                {
                    try
                    {
                        if (i == 0) // read md5 hash
                        {
                            md5Hash = line;
                        }
                        else
                        {
                            settings = line;
                            string[] items = line.Split(new char[] { ',' });
                            // The number of comma-separated fields picks the version: 30, 34, 57
                            // or 174 give versions 1 to 4. Any other count makes the file invalid.
                            if (items.Length == 30)
                            {
                                settingsFileVersion = 1;
                            } else
                            if (items.Length == 34)
                            {
                                settingsFileVersion = 2;
                            } else
                            if (items.Length == 57)
                            {
                                settingsFileVersion = 3;
                            } else
                            if (items.Length == 174)
                            {
                                settingsFileVersion = 4;
                            } else
                            {
                                errorMsg = "Invalid settings file";
                                return false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        errorMsg = ex.Message;
                        return false;
                    }
                    i += 1;
                }
                // A file holding only a hash line leaves settings empty, and then the check passes
                // only if the stored hash equals the hash of the empty string.
                byte[] sourceBytes = Encoding.ASCII.GetBytes(settings);
                byte[] hash = HashUtil.ComputeHash(sourceBytes);
                string md5 = HashUtil.GetHashString(hash);
                if (!md5Hash.Equals(md5))
                {
                    errorMsg = "Md5 hash mismatch (file is corrupted)";
                    return false;
                }
            }
            return true;
        }
    }
}
