/*
 * Base of the media kinds: holds signature, author and title, and leaves the CSV line to each
 * subclass.
 */
namespace Bucherei
{
    abstract class Medium : IFormatable
    {
        public string Signatur { get; protected set; }
        protected string Autor, Titel;

        internal Medium(string Signatur, string Autor, string Titel)
        {
            this.Signatur = Signatur;
            this.Autor = Autor;
            this.Titel = Titel;
        }

        public abstract string Format();
    }
}
