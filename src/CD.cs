/*
 * A CD medium whose Format line puts the playing time in the sixth field.
 */
using System;

namespace Bucherei
{
    class CD : Medium
    {
        int Spieldauer;

        internal CD(string Signatur, string Autor, string Titel, int Spieldauer) : base(Signatur, Autor, Titel)
        {
            this.Spieldauer = Spieldauer;
        }

        public override string Format()
        {
            // A zero page count keeps the line at the six fields Laden expects.
            return String.Format("{0},{1},{2},C,0,{3}", Signatur, Autor, Titel, Spieldauer);
        }
    }
}
