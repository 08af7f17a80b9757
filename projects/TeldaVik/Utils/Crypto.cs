using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TeldaVik.Utils
{
    /// <summary>
    /// Encrypts the program's data files (config.dat, the age-de index) with AES and the key
    /// held here. Closing the writer writes the final block and closes the underlying stream.
    /// </summary>
    public static class Crypto
    {
        private static readonly byte[] _key =
        {
            0xD9, 0x52, 0xB6, 0x3D, 0x8F, 0xA1, 0x8B, 0xF6, 0xC0, 0xD0, 0x99, 0x50, 0x15, 0x84, 0x4B, 0x35,
            0xD3, 0x3A, 0x25, 0x28, 0x58, 0x35, 0x64, 0xCB, 0x43, 0xA5, 0x45, 0x36, 0xC3, 0x4F, 0xFB, 0xC1
        };

        private static readonly byte[] _iv =
        {
            0xC6, 0x88, 0x6C, 0x8E, 0xC4, 0x04, 0xC7, 0x66, 0xD6, 0x2A, 0xD0, 0xC9, 0xE3, 0x31, 0xED, 0x77
        };

        public static BinaryWriter getStreamWriter(Stream stream)
        {
            return new BinaryWriter(new CryptoStream(stream, Aes.Create().CreateEncryptor(_key, _iv), CryptoStreamMode.Write));
        }

        public static BinaryReader getStreamReader(Stream stream)
        {
            return new BinaryReader(new CryptoStream(stream, Aes.Create().CreateDecryptor(_key, _iv), CryptoStreamMode.Read));
        }

        /// <summary>
        /// SHA-256 of the UTF-8 bytes of data followed by salt, as lower-case hex.
        /// </summary>
        public static string computeSha256Hash(string data, string salt)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(data + salt));
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
