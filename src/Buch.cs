/*
 * A book medium whose Format line puts the page count in the fifth comma-separated field.
 */
using System;

namespace Bucherei
{
    class Buch : Medium
    {
        int Seitenzahl;

        internal Buch(string Signatur, string Autor, string Titel, int Seitenzahl) : base(Signatur, Autor, Titel)
        {
            this.Seitenzahl = Seitenzahl;
        }

        public override string Format()
        {
            // A zero playing time keeps the line at the six fields Laden expects.
            return String.Format("{0},{1},{2},B,{3},0", Signatur, Autor, Titel, Seitenzahl);
        }
    }
}
