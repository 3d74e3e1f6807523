using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Bucherei
{
    /// <summary>
    /// Tracks current loans: each medium's Signatur maps to the borrower it is lent to, so one
    /// Signatur can be on loan at most once.
    /// </summary>
    class Ausleiheverwaltung: IDisposable
    {
        /// <summary>
        /// Return codes of Anlegen, Aendern and Entfernen; Program compares against these names.
        /// </summary>
        internal const int RC_OK        = 0;
        internal const int RC_EXIST     = 1;
        internal const int RC_NOT_EXIST = 2;

        Dictionary<string, Nutzer> Ausleihen;

        /// <summary>
        /// Starts from the loans stored in ausleihen.xml if that file exists, otherwise with no
        /// loans.
        /// </summary>
        internal Ausleiheverwaltung()
        {
            if (File.Exists("ausleihen.xml"))
            {
                using (FileStream fs = new FileStream("ausleihen.xml", FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    DataContractSerializer xs = new DataContractSerializer(typeof(Dictionary<string, Nutzer>));
                    Ausleihen = (Dictionary<string, Nutzer>) xs.ReadObject(fs);
                }
            }
            else
            {
                Ausleihen = new Dictionary<string, Nutzer>();
            }
        }

        /// <summary>
        /// Writes all current loans as XML when the object is disposed, which Program does through
        /// its using block on exit.
        /// </summary>
        public void Dispose()
        {            
            DataContractSerializer xs = new DataContractSerializer(typeof(Dictionary<string, Nutzer>));
            using (FileStream fs = new FileStream("ausleihen.xml", FileMode.Create))
            {
                xs.WriteObject(fs, Ausleihen);
            }
        }

        /// <summary>
        /// Lends a medium to the borrower with the given 1-based line number. RC_EXIST if that
        /// Signatur is already lent, RC_NOT_EXIST if no such borrower.
        /// </summary>
        internal int Anlegen(string Signatur, int Nutzerid)
        {
            if (Ausleihen.ContainsKey(Signatur))
                return RC_EXIST;

            Nutzer N = Nutzerverwaltung.Lesen(Nutzerid);
            if (N == null)
                return RC_NOT_EXIST;

            Ausleihen[Signatur] = N;

            return RC_OK;
        }

        /// <summary>
        /// Moves an existing loan to the borrower with the given 1-based line number. RC_NOT_EXIST
        /// if that Signatur is not lent or no such borrower.
        /// </summary>
        internal int Aendern(string Signatur, int Nutzerid)
        {
            Nutzer N = Nutzerverwaltung.Lesen(Nutzerid);
            if (!Ausleihen.ContainsKey(Signatur) || N == null)
                return RC_NOT_EXIST;

            Ausleihen[Signatur] = N;

            return RC_OK;
        }

        /// <summary>
        /// The borrower the Signatur is lent to, or null if it is not lent.
        /// </summary>
        internal Nutzer Lesen(string Signatur)
        {
            if (Ausleihen.ContainsKey(Signatur))
                return Ausleihen[Signatur];
            return null;
        }

        internal Dictionary<string, Nutzer> AlleLesen()
        {
            return new Dictionary<string, Nutzer>(Ausleihen);
        }

        /// <summary>
        /// Records a return. RC_NOT_EXIST if the Signatur is not currently lent.
        /// </summary>
        internal int Entfernen(string Signatur)
        {
            if (!Ausleihen.ContainsKey(Signatur))
                return RC_NOT_EXIST;
            Ausleihen.Remove(Signatur);
            return RC_OK;
        }
    }
}
