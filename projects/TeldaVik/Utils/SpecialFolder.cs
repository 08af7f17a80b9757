using System;
using System.IO;

namespace TeldaVik.Utils
{
    public static class SpecialFolder
    {
        /// <summary>
        /// The machine-wide data folder of a product (CommonApplicationData\company\product),
        /// created when missing. The path ends with a directory separator.
        /// </summary>
        public static string appDataFolder(string company, string product)
        {
            string path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                company, product);
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }
    }
}
