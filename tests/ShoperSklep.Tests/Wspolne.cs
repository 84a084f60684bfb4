/*
 * Shared base for the test classes. xUnit creates a new instance per test, so the constructor
 * starts a shop server on a free loopback port, makes a temporary profile folder, resets the
 * static Konfiguracja settings, creates the plugin's ISklep and redirects Console into a log.
 * Dispose undoes these steps. Tests run one at a time because Konfiguracja,
 * Program.ProviderSklepowy and Console are shared static state. The helpers build product XML,
 * write and import packages, and read the shop back with a fresh session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SynchronizatorECommerce2Ksiegowy;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShoperSklep.Tests
{
    /// <summary>
    /// Wtyczka załadowana jak u gospodarza, sklep-zastępstwo na wolnym porcie i świeży katalog profilu
    /// </summary>
    public abstract class Wspolne : IDisposable
    {
        private readonly ShoperSerwer.SerwerSklepu serwer;
        private readonly StringWriter dziennik = new StringWriter();
        private readonly TextWriter konsola = Console.Out;
        protected readonly string Katalog = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        protected readonly ISklep Sklep;

        protected Wspolne()
        {
            // Port 0 lets the system pick a free port. The listener is stopped so the server can
            // bind that same port.
            var wolny = new TcpListener(IPAddress.Loopback, 0);
            wolny.Start();
            string adres = "http://127.0.0.1:" + ((IPEndPoint)wolny.LocalEndpoint).Port + "/";
            wolny.Stop();
            // The server is started from sklep.json, read from the test assembly's folder.
            serwer = new ShoperSerwer.SerwerSklepu(adres, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sklep.json"));
            Directory.CreateDirectory(Katalog);

            Konfiguracja.AdresSklepu = adres;
            Konfiguracja.LoginFTP = "webapi";
            Konfiguracja.HasloFTP = "tajne-haslo";
            // Packages, photos and identyfikatory.txt live in this folder. Because it is new for
            // every test, no product links carry over between tests.
            Konfiguracja.KatalogWybranegoProfilu = Katalog;
            Konfiguracja.DomyslnaJednostkaMiary = "";
            Konfiguracja.DomyslnyCzasDosatwy = "";
            Konfiguracja.OstatnieZaimportowaneZamowienie = 0;
            Konfiguracja.MatchowaniePoSymbolu = false;
            Konfiguracja.OdznaczanieNieaktywnychTowarowPoSymbolu = false;
            Konfiguracja.UsuwajBrakujaceZdjecia = false;
            Konfiguracja.ŁączOpisyNaSklepie = false;
            Konfiguracja.SynchronizujTylkoStany = false;
            Konfiguracja.DomyślnaWaga = 0;

            // Picks the only ISklep type in the plugin assembly. Passing true lets Activator use a
            // non-public constructor. TabelaIdentyfikatorowHelpers reads the shop name from
            // Program.ProviderSklepowy, so that must be set as well.
            var typ = typeof(ShoperLib).Assembly.GetTypes().Single(t => typeof(ISklep).IsAssignableFrom(t));
            Sklep = (ISklep)Activator.CreateInstance(typ, true);
            Program.ProviderSklepowy = Sklep;
            // Console is redirected last, so only what the plugin and host write afterwards lands
            // in Dziennik.
            Console.SetOut(dziennik);
        }

        public void Dispose()
        {
            // Console is restored first, so output from the server shutdown and folder deletion
            // goes to the real console. Delete with true removes the folder with all its contents.
            Console.SetOut(konsola);
            serwer.Dispose();
            Directory.Delete(Katalog, true);
        }

        /// <summary>
        /// Co wtyczka i gospodarz zapisali w dzienniku
        /// </summary>
        protected string Dziennik
        {
            get { return dziennik.ToString(); }
        }

        /// <summary>
        /// Stock is always 5 and the name is "Towar " plus the symbol. The text in inne is placed
        /// just before the closing tag, so a test can add or override elements.
        /// </summary>
        protected static string Towar(int id, string symbol, string grupa, string producent = "Ceramika", string vat = "23", string cena = "10", string inne = "")
        {
            return string.Format("<towar><ID>{0}</ID><Provider>Ksiegowy</Provider><Symbol>{1}</Symbol><NazwaTowaru>Towar {1}</NazwaTowaru>"
                + "<NazwaGrupy>{2}</NazwaGrupy><ProducentNazwa>{3}</ProducentNazwa><StawkaVAT>{4}</StawkaVAT><CenaBrutto>{5}</CenaBrutto>"
                + "<StanDostepnyTowaru>5</StanDostepnyTowaru>{6}</towar>", id, symbol, grupa, producent, vat, cena, inne);
        }

        protected void Zapisz(string plik, params string[] towary)
        {
            // Wraps the products in a single towary root and overwrites any earlier package of the
            // same name.
            File.WriteAllText(Katalog + plik, "<towary>" + string.Concat(towary) + "</towary>");
        }

        protected void DuzaPaczka(params string[] towary)
        {
            Zapisz("towary.xml", towary);
            Sklep.ZaimportujDużąPaczkęNaSklepie(Sklep.ITranslacjaDuzaPaczka());
        }

        protected static string Sesja
        {
            // Logs in anew on every read with fixed credentials that do not depend on
            // Konfiguracja.HasloFTP, so checks still work in tests that set a wrong password.
            get { return ShoperLib.login("webapi", "tajne-haslo"); }
        }

        protected static ShoperTowar TowarSklepu(string kod)
        {
            return ShoperLib.getProducts(Sesja).Single(t => t.code == kod);
        }

        protected static List<KategorieDrzewo> DrzewoKategorii()
        {
            var kategorie = ShoperLib.getCategories(Sesja);
            return ShoperLib.getCategoriesTree(Sesja, ref kategorie);
        }

        /// <summary>
        /// Surowa odpowiedź webapi na wywołanie metody
        /// </summary>
        protected static object Wywolaj(string metoda, params object[] parametry)
        {
            // Sends a raw "call" with the session, the method name and its parameters, for data
            // that ShoperLib has no typed method for.
            return ShoperLib.sendApiRequest("call", new object[] { Sesja, metoda, parametry });
        }

        protected static List<Dictionary<string, object>> ZdjeciaSklepu(string kod)
        {
            // product.images answers with an array of dictionaries, one per photo.
            return ((object[])Wywolaj("product.images", TowarSklepu(kod).product_id)).Cast<Dictionary<string, object>>().ToList();
        }
    }
}
