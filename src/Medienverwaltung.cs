/*
 * Keeps the media catalogue in a dictionary keyed by Signatur and mirrors it in medien.csv. Laden
 * rebuilds the dictionary from the file, building one medium per six-field line through Erzeugen;
 * the constructor and each successful Anlegen call it. Anlegen appends to the file and then
 * reloads, while Aendern and Loeschen change the dictionary and rewrite the whole file through
 * Speichern.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Bucherei
{
    class Medienverwaltung
    {
        public const int RC_OK = 0;
        public const int RC_DUPLIKAT = 1;
        public const int RC_NICHT_VORHANDEN = 2;

        /// <summary>
        /// Maps Signatur to medium; each Laden call replaces it with a fresh instance.
        /// </summary>
        Dictionary<string, Medium> MediaDict;
        internal Medienverwaltung()
        {
            Laden();
        }

        void Laden()
        {
            // Starting from an empty dictionary lets Laden run again after an append without Add
            // failing on keys already loaded.
            MediaDict = new Dictionary<string, Medium>();
            if (!File.Exists("medien.csv"))
                return;
            using (StreamReader Reader = new StreamReader("medien.csv"))
            {
                while (Reader.Peek() != -1)
                {
                    string Zeile = Reader.ReadLine();
                    // A value containing a comma splits into extra fields, so its line fails the
                    // six-field check and the load throws.
                    string[] Felder = Zeile.Split(",");

                    if (!(Felder.Length == 6))
                        throw new FormatException("Ungültige Datenzeile: " + Zeile);
                    // Only the first character of the type field counts; an empty type field or
                    // non-numeric numbers throw here.
                    Medium M = Erzeugen(Felder[0], Felder[1], Felder[2], Felder[3][0], Convert.ToInt32(Felder[4]), Convert.ToInt32(Felder[5]));
                    if (M == null)
                        throw new FormatException("Datenzeile mit ungültigem Typ: " + Zeile);
                    // Add throws on a Signatur that appears twice in the file, which aborts the
                    // whole load.
                    MediaDict.Add(Felder[0], M);
                }
            }
        }
        internal int Anlegen(Medium Medium)
        {
            if (MediaDict.ContainsKey(Medium.Signatur))
                return RC_DUPLIKAT;

            // The new medium reaches the dictionary only through the reload of the file it was
            // just appended to.
            IFormatable.AddObjectToFile(Medium, "medien.csv");
            Laden();
            return RC_OK;
        }

        /// <summary>
        /// Replaces the medium of the same Signatur, in the dictionary and in the file. Returns
        /// RC_NICHT_VORHANDEN without writing if there is none.
        /// </summary>
        internal int Aendern(Medium Medium)
        {
            if (!MediaDict.ContainsKey(Medium.Signatur))
                return RC_NICHT_VORHANDEN;

            MediaDict[Medium.Signatur] = Medium;
            Speichern();
            return RC_OK;
        }

        /// <summary>
        /// Removes the medium from the dictionary and the file. Returns RC_NICHT_VORHANDEN if the
        /// Signatur is not there.
        /// </summary>
        internal int Loeschen(string Signatur)
        {
            if (!MediaDict.Remove(Signatur))
                return RC_NICHT_VORHANDEN;

            Speichern();
            return RC_OK;
        }

        /// <summary>
        /// Rewrites medien.csv from the dictionary, one Format() line per medium.
        /// </summary>
        void Speichern()
        {
            using (StreamWriter Writer = new StreamWriter("medien.csv"))
            {
                // Line order follows the dictionary's enumeration, not the earlier order in the
                // file.
                foreach (Medium M in MediaDict.Values)
                    Writer.WriteLine(M.Format());
            }
        }

        internal Medium Lesen(string Signatur)
        {
            if (MediaDict.ContainsKey(Signatur))
                return MediaDict[Signatur];
            return null;
        }

        internal List<Medium> AlleLesen()
        {
            List<Medium> Ergebnis = new List<Medium>();
            // Callers get a new list, so changing it does not change the catalogue.
            foreach (KeyValuePair<string, Medium> Eintrag in MediaDict)
                Ergebnis.Add(Eintrag.Value);
            return Ergebnis;
        }

        /// <summary>
        /// B uses Seitenzahl and C uses Spieldauer; any other letter, including lower case, yields
        /// null.
        /// </summary>
        internal static Medium Erzeugen(string Signatur, string Autor, string Titel, char Typ, int Seitenzahl, int Spieldauer)
        {
            switch (Typ)
            {
                case 'B':
                    return new Buch(Signatur, Autor, Titel, Seitenzahl);
                case 'C':
                    return new CD(Signatur, Autor, Titel, Spieldauer);
            }
            return null;

        }

    }
}
