/*
 * Runs the console menu loop of the library: it asks for an entity (medium, borrower, loan or
 * end), then an operation from 1 to 5, gathers only the inputs that pair needs, and dispatches to
 * Medienverwaltung, Nutzerverwaltung or Ausleiheverwaltung. Media are loaded once before the loop,
 * and loans live in an Ausleiheverwaltung whose disposal at the end of the using block writes them
 * back to ausleihen.xml. Any exception, including one from bad numeric input, ends the program
 * with its text printed; one raised inside the using block still disposes the loan store first.
 */
using System;

namespace Bucherei
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Büchereiverwaltung");

            // Entität holds the raw menu answer, and the outer loop ends once it is "E".
            string Entität;
            // Declared outside the loop, so for "E" it keeps the previous round's value, which no
            // branch then reads.
            int Operation = 0;

            try
            {
                // The catalogue is read from medien.csv before the loan store is opened; a
                // malformed line throws and goes straight to the catch.
                Medienverwaltung MV = new Medienverwaltung();
                // The using block makes sure Dispose, which saves the loans, runs whether the loop
                // ends with "E" or through an exception.
                using (Ausleiheverwaltung AV = new Ausleiheverwaltung())
                {
                    do
                    {
                        // All inputs are reset every round, so a value typed in an earlier round
                        // never carries into the current operation.
                        string Signatur = "";
                        string Autor = "";
                        string Titel = "";
                        char Typ = ' ';
                        int Seitenzahl = 0;
                        int Spieldauer = 0;
                        int Nutzernummer = 0;
                        string Nachname = "";
                        string Vorname = "";
                        string Geburtsdatum = "";

                        // Only the exact upper-case letters are accepted; an answer such as "m" or
                        // " M" repeats the menu.
                        do
                        {
                            Console.WriteLine("(M)edium");
                            Console.WriteLine("(N)utzer");
                            Console.WriteLine("(A)usleihe");
                            Console.WriteLine("(E)nde");
                            Console.Write("Entität eingeben: ");
                            Entität = Console.ReadLine();
                        } while (!(Entität == "M" || Entität == "N" || Entität == "A" || Entität == "E"));

                        // The end choice skips the operation prompt; the switch below has no case
                        // for "E", so the loop condition then ends the program.
                        if (Entität != "E")
                        {
                            do
                            {
                                Console.WriteLine("(1) Anlegen");
                                Console.WriteLine("(2) Lesen");
                                Console.WriteLine("(3) Ändern");
                                Console.WriteLine("(4) Löschen");
                                Console.WriteLine("(5) Alle Anzeigen");
                                Console.Write("Operation eingeben: ");
                                // Non-numeric text throws FormatException and ends the program
                                // through the catch, while a number outside 1 to 5 just repeats
                                // the prompt.
                                Operation = Convert.ToInt32(Console.ReadLine());
                            } while (!(Operation >= 1 && Operation <= 5));
                        }

                        if (Entität == "M")
                        {
                            // Creating and changing need every field of a medium, reading and
                            // deleting need only the Signatur, and listing needs nothing.
                            if (Operation == 1 || Operation == 3)
                            {
                                // The prompts repeat until Signatur, Autor and Titel are non-empty
                                // and Typ is B or C, which ensures Erzeugen returns a medium
                                // below.
                                do
                                {
                                    Console.Write("Signatur: ");
                                    Signatur = Console.ReadLine();
                                    Console.Write("Autor: ");
                                    Autor = Console.ReadLine();
                                    Console.Write("Titel: ");
                                    Titel = Console.ReadLine();
                                    Console.Write("Typ: ");
                                    // Convert.ToChar needs exactly one character, so an empty or
                                    // longer answer throws and ends the program.
                                    Typ = Convert.ToChar(Console.ReadLine());
                                    Console.Write("Seitenzahl: ");
                                    // Both numbers are asked for either type; Erzeugen keeps only
                                    // the one matching Typ, e.g. Typ C ignores Seitenzahl.
                                    Seitenzahl = Convert.ToInt32(Console.ReadLine());
                                    Console.Write("Spieldauer: ");
                                    Spieldauer = Convert.ToInt32(Console.ReadLine());
                                    // Any comma in a value would add a field to the line in medien.csv.
                                } while (!(Signatur != "" && Autor != "" && Titel != "" && (Typ == 'B' || Typ == 'C')
                                           && !(Signatur + Autor + Titel).Contains(",")));
                            }
                            else if (Operation == 2 || Operation == 4)
                            {
                                // The Signatur is used as typed, so lookups are case- and
                                // whitespace-sensitive.
                                Console.Write("Signatur: ");
                                Signatur = Console.ReadLine();
                            }
                        }

                        if (Entität == "N")
                        {
                            // Operations 2 to 4 address an existing borrower by line number;
                            // creating assigns the number implicitly and listing needs none.
                            if (Operation > 1 && Operation < 5)
                            {
                                Console.Write("Nutzernummer: ");
                                Nutzernummer = Convert.ToInt32(Console.ReadLine());
                            }

                            // Changing asks for the number first, then the new data, which
                            // replaces the borrower's whole line.
                            if (Operation == 1 || Operation == 3)
                            {
                                // Empty values pass here; only a comma in any value repeats the
                                // prompts.
                                do
                                {
                                    Console.Write("Nachname: ");
                                    Nachname = Console.ReadLine();
                                    Console.Write("Vorname: ");
                                    Vorname = Console.ReadLine();
                                    Console.Write("Geburtsdatum: ");
                                    Geburtsdatum = Console.ReadLine();
                                    // A comma in a value would shift the fields of the line in nutzer.csv.
                                } while ((Nachname + Vorname + Geburtsdatum).Contains(","));
                            }
                        }
                        else if (Entität == "A")
                        {
                            // Every loan operation but listing (5) works on a Signatur; lending
                            // (1) and changing (3) also need a borrower.
                            if (Operation < 5)
                            {
                                Console.Write("Signatur: ");
                                Signatur = Console.ReadLine();
                            }
                            if (Operation == 1 || Operation == 3)
                            {
                                // The number is the borrower's line in nutzer.csv, which
                                // Ausleiheverwaltung resolves through Nutzerverwaltung.Lesen.
                                Console.Write("Nutzernummer: ");
                                Nutzernummer = Convert.ToInt32(Console.ReadLine());
                            }
                        }

                        // RC is compared against the constants of the class that returned it; the
                        // media and loan codes share the values 0, 1 and 2 under different names.
                        int RC;
                        switch (Entität)
                        {
                            case "M":
                                switch (Operation)
                                {
                                    case 1:
                                        {
                                            // Typ was checked to be B or C above, so M is never
                                            // null here.
                                            Medium M = Medienverwaltung.Erzeugen(Signatur, Autor, Titel, Typ, Seitenzahl, Spieldauer);
                                            RC = MV.Anlegen(M);
                                            // Anlegen returns only OK or DUPLIKAT, so any other
                                            // code is turned into an exception.
                                            if (RC == Medienverwaltung.RC_OK)
                                                Console.WriteLine("Medium erfolgreich angelegt.");
                                            else if (RC == Medienverwaltung.RC_DUPLIKAT)
                                                Console.WriteLine("Medium mit Signatur {0} bereits vorhanden.", Signatur);
                                            else
                                                throw new ArgumentException(String.Format("Invalid return code: {0}", RC));
                                            break;
                                        }
                                    case 2:
                                        {
                                            // Lesen returns null for an unknown Signatur instead
                                            // of throwing.
                                            Medium M = MV.Lesen(Signatur);
                                            if (M == null)
                                                Console.WriteLine("Medium mit Signatur {0} ist nicht im System.", Signatur);
                                            else
                                                Console.WriteLine("Medium: {0}", M.Format());
                                            break;
                                        }
                                    case 3:
                                        {
                                            // Aendern matches by Signatur, so the Signatur itself
                                            // cannot change; a new Typ replaces a book with a CD
                                            // under the same key.
                                            Medium M = Medienverwaltung.Erzeugen(Signatur, Autor, Titel, Typ, Seitenzahl, Spieldauer);
                                            RC = MV.Aendern(M);
                                            if (RC == Medienverwaltung.RC_OK)
                                                Console.WriteLine("Medium erfolgreich geändert.");
                                            else if (RC == Medienverwaltung.RC_NICHT_VORHANDEN)
                                                Console.WriteLine("Medium mit Signatur {0} ist nicht im System.", Signatur);
                                            else
                                                throw new ArgumentException(String.Format("Invalid return code: {0}", RC));
                                            break;
                                        }
                                    case 4:
                                        // Loeschen rewrites medien.csv at once, whereas loan
                                        // changes are written only when the loan store is
                                        // disposed.
                                        RC = MV.Loeschen(Signatur);
                                        if (RC == Medienverwaltung.RC_OK)
                                            Console.WriteLine("Medium erfolgreich gelöscht.");
                                        else if (RC == Medienverwaltung.RC_NICHT_VORHANDEN)
                                            Console.WriteLine("Medium mit Signatur {0} ist nicht im System.", Signatur);
                                        else
                                            throw new ArgumentException(String.Format("Invalid return code: {0}", RC));
                                        break;
                                    case 5:
                                        {
                                            // AlleLesen returns a new list, so this listing is
                                            // separate from the catalogue.
                                            var Alle = MV.AlleLesen();
                                            if (Alle.Count == 0)
                                                Console.WriteLine("Es befinden sich keine Medien im System.");
                                            else
                                            {
                                                Console.WriteLine("Es befinden sich folgende Medien im System:");
                                                // Each medium is shown as its CSV line, e.g. a book
                                                // prints as Signatur,Autor,Titel,B,Seitenzahl,0.
                                                foreach (Medium M in Alle)
                                                    Console.WriteLine(M.Format());
                                            }
                                            break;
                                        }
                                }
                                // Ends the outer case; C# forbids falling through into the
                                // borrower case.
                                break;
                            case "N":
                                switch (Operation)
                                {
                                    case 1:
                                        // Nothing is printed after creating a borrower; the new
                                        // number is the borrower's line position in nutzer.csv.
                                        Nutzerverwaltung.Anlegen(Nachname, Vorname, Geburtsdatum);
                                        break;
                                    case 2:
                                        {
                                            // Numbers below 1, numbers past the last line and a
                                            // missing nutzer.csv all yield null.
                                            Nutzer N = Nutzerverwaltung.Lesen(Nutzernummer);
                                            if (N != null)
                                            {
                                                Console.WriteLine();
                                                Console.WriteLine("Folgender Nutzer wurde gefunden:");
                                                // Printed through Nutzer.ToString: first name, last
                                                // name and birth date.
                                                Console.WriteLine(N);
                                                Console.WriteLine();
                                            }
                                            else
                                            {
                                                Console.WriteLine();
                                                Console.WriteLine("Kein Nutzer mit Nutzernummer {0} im System.", Nutzernummer);
                                                Console.WriteLine();
                                            }
                                        }
                                        break;
                                    case 3:
                                        // Aendern checks the number through Lesen before rewriting
                                        // the file, so false means nothing was written.
                                        if (Nutzerverwaltung.Aendern(Nutzernummer, Nachname, Vorname, Geburtsdatum))
                                            Console.WriteLine("Nutzer erfolgreich geändert.");
                                        else
                                            Console.WriteLine("Kein Nutzer mit Nutzernummer {0} im System.", Nutzernummer);
                                        break;
                                    case 4:
                                        // Deleting renumbers every later borrower, so numbers
                                        // shown earlier may afterwards refer to someone else.
                                        if (Nutzerverwaltung.Loeschen(Nutzernummer))
                                            Console.WriteLine("Nutzer erfolgreich gelöscht.");
                                        else
                                            Console.WriteLine("Kein Nutzer mit Nutzernummer {0} im System.", Nutzernummer);
                                        break;
                                    case 5:
                                        // The listing shows no numbers; a borrower's number is
                                        // their row position, counting from 1.
                                        Nutzerverwaltung.AlleAnzeigen();
                                        break;
                                }
                                break;
                            case "A":
                                switch (Operation)
                                {
                                    case 1:
                                        // RC_EXIST means the Signatur is already lent, and
                                        // RC_NOT_EXIST here comes from a borrower number that
                                        // Nutzerverwaltung.Lesen cannot find.
                                        RC = AV.Anlegen(Signatur, Nutzernummer);
                                        if (RC == Ausleiheverwaltung.RC_OK)
                                            Console.WriteLine("Ausleihe erfolgt.");
                                        else if (RC == Ausleiheverwaltung.RC_EXIST)
                                            Console.WriteLine("Medium ist bereits verliehen.");
                                        else if (RC == Ausleiheverwaltung.RC_NOT_EXIST)
                                            Console.WriteLine("Medium/Nutzer existiert nicht.");
                                        else
                                            throw new ArgumentException(String.Format("Invalid return code: {0}", RC));
                                        break;
                                    case 2:
                                        {
                                            // The loan store holds the Nutzer object itself, so
                                            // the output shows the borrower's data as stored when
                                            // the loan was made or reassigned.
                                            Nutzer N = AV.Lesen(Signatur);
                                            if (N == null)
                                                Console.WriteLine("Medium ist nicht verliehen.");
                                            else
                                                Console.WriteLine("Ausleihe: {0}, {1}", Signatur, N);
                                            break;
                                        }
                                    case 3:
                                        // Changing needs both an existing loan and a valid
                                        // borrower number; if either is missing the result is
                                        // RC_NOT_EXIST.
                                        RC = AV.Aendern(Signatur, Nutzernummer);
                                        if (RC == Ausleiheverwaltung.RC_OK)
                                            Console.WriteLine("Ausleihe geändert.");
                                        else if (RC == Ausleiheverwaltung.RC_NOT_EXIST)
                                            Console.WriteLine("Medium/Nutzer existiert nicht.");
                                        else
                                            throw new ArgumentException(String.Format("Invalid return code: {0}", RC));
                                        break;
                                    case 4:
                                        // Returning removes the loan by Signatur; only the
                                        // in-memory dictionary changes until disposal writes
                                        // ausleihen.xml.
                                        RC = AV.Entfernen(Signatur);
                                        if (RC == Ausleiheverwaltung.RC_OK)
                                            Console.WriteLine("Rückgabe erfolgt.");
                                        else if (RC == Ausleiheverwaltung.RC_NOT_EXIST)
                                            Console.WriteLine("Medium ist nicht verliehen.");
                                        else
                                            throw new ArgumentException(String.Format("Invalid return code: {0}", RC));
                                        break;
                                    case 5:
                                        {
                                            // A copy of the loan dictionary; each entry prints as
                                            // the Signatur followed by the borrower's ToString
                                            // text.
                                            var Alle = AV.AlleLesen();
                                            if (Alle.Count == 0)
                                                Console.WriteLine("Es befinden sich keine Ausleihen im System.");
                                            else
                                            {
                                                Console.WriteLine("Es befinden sich folgende Ausleihen im System:");
                                                foreach (var Eintrag in Alle)
                                                    Console.WriteLine("{0}, {1}", Eintrag.Key, Eintrag.Value);
                                            }
                                            break;
                                        }
                                }
                                break;
                        }
                    } while (Entität != "E");
                }
            }
            catch (Exception x)
            {
                // Writing the exception prints its type, message and stack trace; Main then
                // returns and the program ends.
                Console.WriteLine("Es trat eine Ausnahme auf:");
                Console.WriteLine(x);
            }
        }
    }
}
