/*
 * Declares an object's one-line text form and a helper that appends that line to a file.
 */
using System;
using System.IO;

namespace Bucherei
{
    interface IFormatable
    {
        string Format();

        static void AddObjectToFile(IFormatable Object, string FileName)
        {
            // The true argument appends, and StreamWriter creates the file if it is absent.
            using (StreamWriter Writer = new StreamWriter(FileName, true))
            {
                Writer.WriteLine(Object.Format());
            }
        }
    }
}
