/*
 * Computes MD5 or SHA-1 digests of a file's contents and returns them as lowercase hex, two
 * characters per byte (a byte of 10 becomes "0a"). That gives 32 characters for MD5 and 40 for
 * SHA-1.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Product_Configuration_Tool
{
    public static class HashingCompute
    {

        public static string GetMD5HashFromFile(string fileName)
        {
            // FileShare.ReadWrite lets the file be hashed while another process has it open for
            // writing. Exceptions here are not caught and reach the caller.
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }

        public static string GetSHA1HashFromFile(string fileName)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                SHA1 sha1 = new SHA1CryptoServiceProvider();

                byte[] retVal = sha1.ComputeHash(file);
                file.Close();

               
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
            }
            catch (Exception E)
            {
                // Unlike the MD5 method, a failure here is logged and an empty string is returned.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, E, null);
            }
            return sb.ToString();
        }
    }
}
