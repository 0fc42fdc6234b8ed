/*
 * Downloads the resource at the URL given as the first argument and saves it to the file path
 * given as the second.
 */
using System;
using System.Net;

namespace WebClientUtil
{
    class Program
    {
        static void Main(string[] args)
        {
            // Any argument count other than two prints usage and exits before any download.
            if (args.Length != 2)
            {
                Console.WriteLine("WebClientUtil url savepath");
                return;
            }

            string url = args[0];
            string path = args[1];
            
            var wc = new WebClient();
            // Synchronous, so this returns only once the whole response has been written to path.
            wc.DownloadFile(url, path);
            wc.Dispose();
        }
    }
}
