/*
 * Throws and catches one Encore exception, builds another without throwing it, then prints the log
 * file's path and contents.
 */
using System;
using System.IO;
using Encore.CoreExceptions;
using Encore.Logger;

namespace Encore.Example
{
    /// <summary>
    /// Creates both exception types and prints what they wrote to the log file
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            try
            {
                throw new EncoreException("The settings file could not be read", typeof(Program));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Caught: " + ex.Message);
            }

            // Never thrown, so only its constructor runs.
            new EncoreSystemException("The cache could not be filled", new InvalidOperationException("The cache is closed"));

            Console.WriteLine("Log file: " + Log.FilePath);
            // ReadAllText throws FileNotFoundException if nothing has yet created Encore.log.
            Console.Write(File.ReadAllText(Log.FilePath));
        }
    }
}
