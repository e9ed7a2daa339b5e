/*
 * Two helpers with no shared state. A static check pings two public hosts to decide whether the
 * network is reachable. An instance method returns a file's MD5 hash as lowercase hex.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.IO;

namespace FreshScan_Launcher
{
    class Utilities
    {


        public static bool IsConnectionAvailable()
        {
            var results = false;
            string[] hostNames = { "www.google.com", "www.microsoft.com" };

            var pingSender = new Ping();
            int failureCount = 0;

            try
            {
                for (var i = 0; i < hostNames.Length; i++)
                {
                    // Each ping waits at most 10 ms. A ping that throws, such as on a failed name
                    // lookup, lands in the catch and gives false.
                    PingReply reply = pingSender.Send(hostNames[i], 10);
                    if (reply.Status != IPStatus.Success)
                    {
                        failureCount++;
                    }

                    // Trace: if the first host fails (count 1) and the second succeeds, the result
                    // is true. If both fail, the count reaches 2 on the second pass and the thrown
                    // exception is caught, so the result is false.
                    if (failureCount == hostNames.Length)
                    {
                        results = false;
                        throw new Exception(@"There doest seem to be a network/internet connection.\r\n 
                            Please contact your system administrator");
                    }
                    else if (reply.Status == IPStatus.Success)
                    {
                        results = true;
                        break;
                    }
                }

            }
            catch (Exception)
            {
                results = false;
            }

            return results;
        }

        /// <summary>
        /// Throws if the file cannot be opened. The result has two hex characters per hash byte, so
        /// the 16-byte MD5 gives 32 characters.
        /// </summary>
        public string GetMD5HashFromFile(string fileName)
        {
            byte[] retVal;
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                retVal = md5.ComputeHash(file);
            }

            var sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
