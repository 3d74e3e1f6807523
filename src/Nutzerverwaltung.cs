/*
 * Stores borrowers as lines of nutzer.csv, three comma-separated fields each, and identifies a
 * borrower only by its 1-based line number. Every operation reads or writes the file directly:
 * Anlegen appends, Lesen scans to the requested line, and Aendern and Loeschen check the number
 * through Lesen and then rewrite the whole file. Nutzer is the in-memory form, and its
 * data-contract attributes let DataContractSerializer write it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Bucherei
{
    [DataContract]
    class Nutzer
    {
        [DataMember]
        internal string Nachname;
        [DataMember]
        internal string Vorname;
        [DataMember]
        internal string Gebdat;

        public override string ToString()
        {
            // The argument order prints Vorname first, then Nachname, then the birth date.
            return String.Format("Nutzer: {1} {0}, geb. {2}", Nachname, Vorname, Gebdat);
        }
    }

    class Nutzerverwaltung
    {
        internal static void Anlegen(string Nachname, string Vorname, string Gebdatum)
        {
            using (StreamWriter Writer = new StreamWriter("nutzer.csv", true))
            {
                // The new borrower's number is the line count after this append, e.g. the fourth
                // line written is borrower 4.
                Writer.WriteLine("{0},{1},{2}", Nachname, Vorname, Gebdatum);
            }
        }

        internal static Nutzer Lesen(int Nutzerid)
        {
            if (!File.Exists("nutzer.csv"))
                return null;
            // Numbers start at 1, so zero or negative ids find nothing.
            if (Nutzerid < 1)
                return null;

            int Zaehler = 0;
            using (StreamReader Reader = new StreamReader("nutzer.csv"))
            {
                while (Reader.Peek() != -1)
                {
                    string Zeile = Reader.ReadLine();
                    Zaehler++;
                    // Lines are counted from 1, so Nutzerid 3 returns the third line; a number
                    // past the last line falls through to null.
                    if (Zaehler == Nutzerid)
                    {
                        // Fields beyond the third are ignored, and a line with fewer than three
                        // fields throws here.
                        string[] Felder = Zeile.Split(",");
                        return new Nutzer
                        { 
                            Nachname = Felder[0], 
                            Vorname = Felder[1], 
                            Gebdat = Felder[2] 
                        };
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Replaces line Nutzerid with the new data. Returns false if Lesen finds no such borrower.
        /// </summary>
        internal static bool Aendern(int Nutzerid, string Nachname, string Vorname, string Gebdatum)
        {
            if (Lesen(Nutzerid) == null)
                return false;

            string[] Zeilen = File.ReadAllLines("nutzer.csv");
            // Borrower Nutzerid sits at array index Nutzerid - 1, and the Lesen check above
            // ensures that index exists.
            Zeilen[Nutzerid - 1] = String.Format("{0},{1},{2}", Nachname, Vorname, Gebdatum);
            File.WriteAllLines("nutzer.csv", Zeilen);
            return true;
        }

        /// <summary>
        /// Removes line Nutzerid, so every later borrower moves up one number. Returns false if
        /// Lesen finds no such borrower.
        /// </summary>
        internal static bool Loeschen(int Nutzerid)
        {
            if (Lesen(Nutzerid) == null)
                return false;

            List<string> Zeilen = new List<string>(File.ReadAllLines("nutzer.csv"));
            // Loans in Ausleiheverwaltung keep the Nutzer data read when lending, not the number,
            // so they do not follow the renumbering.
            Zeilen.RemoveAt(Nutzerid - 1);
            File.WriteAllLines("nutzer.csv", Zeilen);
            return true;
        }

        internal static void AlleAnzeigen()
        {
            if (!File.Exists("nutzer.csv"))
            {
                // Without the file there is nothing to list, while an existing empty file prints
                // only the header.
                Console.WriteLine();
                Console.WriteLine("Keine Nutzer im System!");
                Console.WriteLine();
                return;
            }
            Console.WriteLine();
            Console.WriteLine("Folgende Nutzer sind im System:");
            Console.WriteLine("{0,15}{1,15}{2,15}", "Nachname", "Vorname", "GebDat");
            using (StreamReader Reader = new StreamReader("nutzer.csv"))
            {
                while (Reader.Peek() != -1)
                {
                    string Zeile = Reader.ReadLine();
                    string[] Felder = Zeile.Split(",");
                    // Each field is right-aligned in a 15-character column.
                    Console.WriteLine("{0,15}{1,15}{2,15}", Felder[0], Felder[1], Felder[2]);
                }
            }
        }
    }
}
