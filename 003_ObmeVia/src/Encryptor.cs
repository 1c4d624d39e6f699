using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text; 

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]

namespace ObmeVia
{
    // https://msdn.microsoft.com/en-us/library/system.security.cryptography.aes(v=vs.110).aspx
    // The key, IV and password come from the program's settings (appSettings EncryptorKey,
    // EncryptorIV and EncryptorPassword in ObmeVia.exe.config); none is held in the program.
    static internal class Encryptor
    {
        /// <summary>
        /// Read once when the class is first used. A missing setting leaves the field null, and
        /// Convert.FromBase64String then throws in every method that decodes it.
        /// </summary>
        internal static string Base64Key = System.Configuration.ConfigurationManager.AppSettings["EncryptorKey"];
        internal static string Base64IV = System.Configuration.ConfigurationManager.AppSettings["EncryptorIV"];
        internal static string Password = System.Configuration.ConfigurationManager.AppSettings["EncryptorPassword"];

        /// <summary>
        /// Encrypts one string with the given key and IV and returns the raw cipher bytes. An empty
        /// string is rejected just like null, so callers must not pass empty lines.
        /// </summary>
        private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");
            byte[] encrypted;
            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {

                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // Taken only after the StreamWriter has been disposed. Disposing it also
                        // closes the CryptoStream, which writes the final padded block, so reading
                        // earlier would return incomplete output. ToArray still works on the
                        // closed MemoryStream.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }


            // Return the encrypted bytes from the memory stream.
            return encrypted;

        }

        /// <summary>
        /// Reverses EncryptStringToBytes. The key and IV must be the same bytes used to encrypt;
        /// otherwise decryption throws on bad padding or returns wrong text.
        /// </summary>
        private static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {

                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }

            }

            return plaintext;

        }

        /// <summary>
        /// Decodes one line written by encryptTextFile, which is the Base64 text of the cipher
        /// bytes of a single original line. Input that is not Base64 throws a FormatException.
        /// </summary>
        public static string decryptText(string text)
        {
            byte[] key = System.Convert.FromBase64String(Base64Key);
            byte[] IV = System.Convert.FromBase64String(Base64IV); // Normally this wouldn't be a static string, but a random string stored along with the cipher text which is not sensitive


            var textbyte = System.Convert.FromBase64String(text);

            var output = DecryptStringFromBytes(textbyte, key, IV);

            return output;
        }

        /// <summary>
        /// Replaces a text file with one Base64 line per original line, in the same order. Every
        /// line uses the same key and IV.
        /// </summary>
        public static void encryptTextFile(string path)
        {

            byte[] key = System.Convert.FromBase64String(Base64Key);

            byte[] IV = System.Convert.FromBase64String(Base64IV); // Normally this wouldn't be a static string, but a random string stored along with the cipher text which is not sensitive

            string line;
            // All lines are encrypted into memory first because the output goes to the same path.
            // If any line fails, including an empty one, the exception leaves the original file in
            // place.
            List<byte[]> holder = new List<byte[]>();
            // Read the file line by line.
            using (StreamReader file = new StreamReader(path))
            {
                while ((line = file.ReadLine()) != null)
                {
                    var textbyte = EncryptStringToBytes(line, key, IV);
                    holder.Add(textbyte);
                }
            }
            File.Delete(path);
            // The file was just deleted, so append mode creates it anew.
            using (StreamWriter writer = new StreamWriter(path, true))
            {
                foreach (byte[] line2 in holder)
                {
                    writer.WriteLine(System.Convert.ToBase64String(line2));
                }
            }
        }

        /// <summary>
        /// Decrypts a file made by EncryptBinaryFile. Any failure is reported through SendBug and
        /// returns false, and the output file may already exist partly written.
        /// </summary>
        public static bool DecryptBinaryFile(string inputFile, string outputFile, IBugUnit bugUnit)
        {
            bool vlag = false;
            try
            {
                string password = Password;

                UnicodeEncoding UE = new UnicodeEncoding();
                // The UTF-16 bytes of the password serve as both key and IV, so the byte count
                // must suit both. An 8-character password gives 16 bytes, which is a valid 128-bit
                // key and exactly one 16-byte block for the IV. Other lengths make creating the
                // transform throw.
                byte[] key = UE.GetBytes(password);

                // decrypteren
                using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
                {
                    using (FileStream fsOut = new FileStream(outputFile, FileMode.Create))
                    {
                        RijndaelManaged RMCrypto = new RijndaelManaged();

                        CryptoStream cs = new CryptoStream(fsCrypt,
                            RMCrypto.CreateDecryptor(key, key),
                            CryptoStreamMode.Read);

                        int data;
                        // Copies byte by byte. Padding is removed at the end, so the output is
                        // shorter than the input.
                        while ((data = cs.ReadByte()) != -1)
                            fsOut.WriteByte((byte)data);
                    }
                }
                vlag = true;
            }
            catch (System.Exception ex)
            {
                string suffix = @"file=" + Path.GetFileName(inputFile);
                StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilDecryptFile, suffix, ex);
                vlag = false;
            }

            return vlag;
        }

        /// <summary>
        /// Mirror of DecryptBinaryFile: reads inputFile through an encrypting CryptoStream and
        /// writes the cipher bytes to outputFile. The same key length rules and failure handling
        /// apply.
        /// </summary>
        public static bool EncryptBinaryFile(string inputFile, string outputFile, IBugUnit bugUnit)
        {
            bool vlag = false;
            try
            {
                string password = Password;

                UnicodeEncoding UE = new UnicodeEncoding();
                byte[] key = UE.GetBytes(password);

                // encrypteren
                using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
                {
                    using (FileStream fsOut = new FileStream(outputFile, FileMode.Create))
                    {
                        RijndaelManaged RMCrypto = new RijndaelManaged();

                        CryptoStream cs = new CryptoStream(fsCrypt,
                            RMCrypto.CreateEncryptor(key, key),
                            CryptoStreamMode.Read);

                        int data;
                        while ((data = cs.ReadByte()) != -1)
                            fsOut.WriteByte((byte)data);
                    }
                }
                vlag = true;
            }
            catch (System.Exception ex)
            {
                string suffix = @"file=" + Path.GetFileName(inputFile);
                StatusDispatcher.SendBug(bugUnit, enumBugCode.UtilDecryptFile, suffix, ex);
                vlag = false;
            }

            return vlag;
        }

    }
}
