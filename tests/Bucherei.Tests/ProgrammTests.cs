/*
 * Drives the library console program end to end by feeding scripted menu input to its entry point
 * and checking the printed text and the files it leaves behind. Every test gets a fresh random
 * temp folder as its current directory, so medien.csv, nutzer.csv and ausleihen.xml start absent.
 * The folder is removed once the test ends. Calling Starten twice in one test acts as a restart
 * that must reload what the first run wrote. Two tests build Medienverwaltung and call
 * Nutzerverwaltung directly against a file written by hand.
 */
using System;
using System.IO;
using Xunit;

// Console and current directory are process-wide, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bucherei.Tests
{
    /// <summary>
    /// Runs Program.Main with scripted console input, each test in its own empty folder as the
    /// current directory.
    /// </summary>
    public class ProgrammTests : IDisposable
    {
        /// <summary>
        /// Menu M, option 1, then the create prompts for signature S1, followed by the remaining
        /// field answers.
        /// </summary>
        const string BuchS1 = "M\n1\nS1\nAutor\nTitel\nB\n320\n0\n";
        /// <summary>
        /// Surname is entered before first name, which the output "Max Muster" and the file line
        /// "Muster,Max,…" bear out.
        /// </summary>
        const string NutzerMax = "N\n1\nMuster\nMax\n01.01.1990\n";
        const string NutzerErika = "N\n1\nMüller\nErika\n02.02.1980\n";

        /// <summary>
        /// Captured before the constructor changes directory, so Dispose can step out of the folder
        /// before deleting it.
        /// </summary>
        readonly string Vorher = Directory.GetCurrentDirectory();
        readonly string Ordner = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ProgrammTests()
        {
            Directory.CreateDirectory(Ordner);
            Directory.SetCurrentDirectory(Ordner);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Vorher);
            // Deletes recursively, taking every file the program wrote with it.
            Directory.Delete(Ordner, true);
        }

        /// <summary>
        /// Answers "E" once the script is used up, where the menu would otherwise ask forever, so
        /// a script that no longer fits the prompts ends the run.
        /// </summary>
        class Skript : StringReader
        {
            public Skript(string Eingabe) : base(Eingabe) { }

            /// <summary>
            /// Without the fallback, a script that ran out would keep returning null to a menu that
            /// never ends, and the test would hang.
            /// </summary>
            public override string ReadLine() { return base.ReadLine() ?? "E"; }
        }

        /// <summary>
        /// One program run with the given input lines.
        /// </summary>
        static string Starten(string Eingabe)
        {
            StringWriter Ausgabe = new StringWriter();
            Console.SetIn(new Skript(Eingabe));
            Console.SetOut(Ausgabe);
            // Main runs with an empty argument array, wrapped in object[] because Invoke takes its
            // parameters as an array.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            // Any run whose output contains this exception text fails the test, even one that
            // otherwise gives the expected output.
            Assert.DoesNotContain("Es trat eine Ausnahme auf:", Ausgabe.ToString());
            return Ausgabe.ToString();
        }

        [Fact]
        public void StartUndEnde()
        {
            string Ausgabe = Starten("E\n");
            Assert.StartsWith("Büchereiverwaltung", Ausgabe);
            // The "\r" characters are stripped so the check holds whether WriteLine ends lines
            // with "\r\n" or "\n".
            Assert.Contains("(M)edium\n(N)utzer\n(A)usleihe\n(E)nde\n", Ausgabe.Replace("\r", ""));
        }

        [Fact]
        public void MediumAnlegen()
        {
            // After the duplicate S1, four S3 attempts follow without a new menu choice: empty
            // title, a comma in the author, type X, then a valid one. The file shows only the last
            // attempt stored, so the program must re-prompt after each refused one.
            string Ausgabe = Starten(BuchS1 + "M\n1\nS2\nAutor\nTitel\nC\n0\n74\n" + BuchS1
                + "M\n1\nS3\nAutor\n\nB\n1\n0\nS3\nMuster, Max\nTitel\nB\n1\n0\nS3\nAutor\nTitel\nX\n1\n0\nS3\nAutor\nTitel\nB\n100\n0\nE\n");
            Assert.Contains("Medium mit Signatur S1 bereits vorhanden.", Ausgabe);
            // Lines come out in insertion order, and S1 appears once despite being entered twice.
            Assert.Equal(new[] { "S1,Autor,Titel,B,320,0", "S2,Autor,Titel,C,0,74", "S3,Autor,Titel,B,100,0" },
                File.ReadAllLines("medien.csv"));
        }

        [Fact]
        public void MediumLesen()
        {
            string Ausgabe = Starten(BuchS1 + "M\n2\nS1\nM\n2\nS9\nE\n");
            Assert.Contains("Medium: S1,Autor,Titel,B,320,0", Ausgabe);
            Assert.Contains("Medium mit Signatur S9 ist nicht im System.", Ausgabe);
        }

        [Fact]
        public void AlleMedienAnzeigenAuchNachNeustart()
        {
            // Listing before creating shows the empty message. The second Starten then sees S1
            // only by loading medien.csv.
            Assert.Contains("Es befinden sich keine Medien im System.", Starten("M\n5\n" + BuchS1 + "E\n"));
            string Ausgabe = Starten("M\n5\nE\n");
            Assert.Contains("Es befinden sich folgende Medien im System:", Ausgabe);
            Assert.Contains("S1,Autor,Titel,B,320,0", Ausgabe);
        }

        [Fact]
        public void NutzerAnlegenLesenAnzeigen()
        {
            // "Müller, Dr." must be refused and re-prompted. Numbers are positions in creation
            // order, so 2 is Erika and 3 is past the end.
            string Ausgabe = Starten("N\n5\n" + NutzerMax + "N\n1\nMüller, Dr.\nErika\n02.02.1980\nMüller\nErika\n02.02.1980\n"
                + "N\n2\n2\nN\n2\n3\nN\n5\nE\n");
            Assert.Contains("Keine Nutzer im System!", Ausgabe);
            Assert.Contains("Nutzer: Erika Müller, geb. 02.02.1980", Ausgabe);
            Assert.Contains("Kein Nutzer mit Nutzernummer 3 im System.", Ausgabe);
            // Each field is right-aligned in a column 15 wide.
            Assert.Contains(String.Format("{0,15}{1,15}{2,15}", "Muster", "Max", "01.01.1990"), Ausgabe);
        }

        [Fact]
        public void MediumAendern()
        {
            string Ausgabe = Starten(BuchS1 + "M\n3\nS1\nNeu\nNeuer Titel\nC\n0\n60\nM\n3\nS9\nA\nT\nB\n1\n0\nM\n2\nS1\nE\n");
            Assert.Contains("Medium erfolgreich geändert.", Ausgabe);
            Assert.Contains("Medium mit Signatur S9 ist nicht im System.", Ausgabe);
            Assert.Contains("Medium: S1,Neu,Neuer Titel,C,0,60", Ausgabe);
            // The changed medium replaces the old line instead of being appended.
            Assert.Equal(new[] { "S1,Neu,Neuer Titel,C,0,60" }, File.ReadAllLines("medien.csv"));
        }

        [Fact]
        public void MediumLoeschen()
        {
            string Ausgabe = Starten(BuchS1 + "M\n1\nS2\nAutor\nTitel\nC\n0\n74\nM\n4\nS1\nM\n4\nS1\nE\n");
            Assert.Contains("Medium erfolgreich gelöscht.", Ausgabe);
            Assert.Contains("Medium mit Signatur S1 ist nicht im System.", Ausgabe);
            Assert.Equal(new[] { "S2,Autor,Titel,C,0,74" }, File.ReadAllLines("medien.csv"));
        }

        [Fact]
        public void NutzerAendern()
        {
            string Ausgabe = Starten(NutzerMax + NutzerErika + "N\n3\n1\nNeu\nNina\n03.03.2000\nN\n3\n3\nX\nY\nZ\nE\n");
            Assert.Contains("Nutzer erfolgreich geändert.", Ausgabe);
            Assert.Contains("Kein Nutzer mit Nutzernummer 3 im System.", Ausgabe);
            // User 1 is overwritten in place, and Erika keeps her second line.
            Assert.Equal(new[] { "Neu,Nina,03.03.2000", "Müller,Erika,02.02.1980" }, File.ReadAllLines("nutzer.csv"));
        }

        [Fact]
        public void NutzerLoeschen()
        {
            string Ausgabe = Starten(NutzerMax + NutzerErika + "N\n4\n1\nN\n4\n2\nE\n");
            Assert.Contains("Nutzer erfolgreich gelöscht.", Ausgabe);
            // Numbers follow position, so after deleting 1 Erika becomes number 1, and number 2 no
            // longer exists.
            Assert.Contains("Kein Nutzer mit Nutzernummer 2 im System.", Ausgabe);
            Assert.Equal(new[] { "Müller,Erika,02.02.1980" }, File.ReadAllLines("nutzer.csv"));
        }

        [Fact]
        public void Ausleihen()
        {
            // The loan of S1 to user 1 works, although no medium S1 was created in this run.
            // Lending S1 again is refused, and user 2 does not exist.
            string Ausgabe = Starten(NutzerMax + "A\n1\nS1\n1\nA\n1\nS1\n1\nA\n1\nS2\n2\nE\n");
            Assert.Contains("Ausleihe erfolgt.", Ausgabe);
            Assert.Contains("Medium ist bereits verliehen.", Ausgabe);
            Assert.Contains("Medium/Nutzer existiert nicht.", Ausgabe);
        }

        [Fact]
        public void Zurueckgeben()
        {
            // The second return of S1 finds no loan left.
            string Ausgabe = Starten(NutzerMax + "A\n1\nS1\n1\nA\n4\nS1\nA\n4\nS1\nE\n");
            Assert.Contains("Rückgabe erfolgt.", Ausgabe);
            Assert.Contains("Medium ist nicht verliehen.", Ausgabe);
        }

        [Fact]
        public void AusleihenBleibenNachNeustart()
        {
            Starten(NutzerMax + "A\n1\nS1\n1\nE\n");
            Assert.Contains("Medium ist bereits verliehen.", Starten("A\n1\nS1\n1\nE\n"));
            // The second run read the loans back and wrote them out again.
            string Xml = File.ReadAllText("ausleihen.xml");
            // The XML holds the borrower's name and birth date, not only the user number.
            Assert.Contains("Muster", Xml);
            Assert.Contains("Max", Xml);
            Assert.Contains("01.01.1990", Xml);
        }

        [Fact]
        public void AusleiheLesen()
        {
            string Ausgabe = Starten(NutzerMax + "A\n1\nS1\n1\nA\n2\nS1\nA\n2\nS2\nE\n");
            Assert.Contains("Ausleihe: S1, Nutzer: Max Muster, geb. 01.01.1990", Ausgabe);
            Assert.Contains("Medium ist nicht verliehen.", Ausgabe);
        }

        [Fact]
        public void AusleiheAendernAuchNachNeustart()
        {
            // S1 is moved from user 1 to user 2. S2 has no loan to change, and user 3 does not
            // exist.
            string Ausgabe = Starten(NutzerMax + NutzerErika + "A\n1\nS1\n1\nA\n3\nS1\n2\nA\n3\nS2\n1\nA\n3\nS1\n3\nE\n");
            Assert.Contains("Ausleihe geändert.", Ausgabe);
            Assert.Contains("Medium/Nutzer existiert nicht.", Ausgabe);
            // S1 went to borrower 2 and stayed there when number 3 did not exist; S2 was not lent.
            Ausgabe = Starten("A\n2\nS1\nA\n2\nS2\nE\n");
            Assert.Contains("Ausleihe: S1, Nutzer: Erika Müller, geb. 02.02.1980", Ausgabe);
            Assert.Contains("Medium ist nicht verliehen.", Ausgabe);
        }

        [Fact]
        public void AlleAusleihenAnzeigen()
        {
            // Listing before any loan shows the empty message, and the second listing shows the S1
            // loan.
            string Ausgabe = Starten("A\n5\n" + NutzerMax + "A\n1\nS1\n1\nA\n5\nE\n");
            Assert.Contains("Es befinden sich keine Ausleihen im System.", Ausgabe);
            Assert.Contains("Es befinden sich folgende Ausleihen im System:", Ausgabe);
            Assert.Contains("S1, Nutzer: Max Muster, geb. 01.01.1990", Ausgabe);
        }

        [Theory]
        [InlineData("S1,Autor,Titel,B,320")]
        [InlineData("S1,Autor,Titel,X,320,0")]
        public void MedienLadenWirftBeiUngueltigerZeile(string Zeile)
        {
            // One line has five fields and the other uses the type letter X. The Medienverwaltung
            // constructor reads the file in the current folder and must throw FormatException for
            // both.
            File.WriteAllText("medien.csv", Zeile + "\n");
            Assert.Throws<FormatException>(() => new Medienverwaltung());
        }

        [Fact]
        public void NutzerLesenAusserhalbDerZeilen()
        {
            File.WriteAllText("nutzer.csv", "Muster,Max,01.01.1990\n");
            // With a single stored line only number 1 is valid, so 0 and 2 both return null.
            Assert.Null(Nutzerverwaltung.Lesen(0));
            Assert.Null(Nutzerverwaltung.Lesen(2));
        }
    }
}
