/*
 * Reads the srcDir and tgtDir app settings, refuses to run when they are equal, then moves the
 * source tree's files into the target through FileAnalyzer. Any exception is printed rather than
 * ending the process with an error.
 */
using System;
using System.Configuration;

namespace com.his.mediaFileOrganizer
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                String sourceFolder = ConfigurationManager.AppSettings["srcDir"];
                String targetFolder = ConfigurationManager.AppSettings["tgtDir"];

                if (sourceFolder == targetFolder)
                {
                    throw new OperationCanceledException("Operation not allowed, Source and Target cannot be the same");
                }

                FileAnalyzer fa = new FileAnalyzer(targetFolder);
                fa.Analyze(sourceFolder);
                Console.WriteLine("Completed");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
