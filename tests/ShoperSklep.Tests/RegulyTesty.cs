/*
 * Runs the plugin's rules and error paths through ISklep, the way the host calls them. Each test
 * starts from the fresh profile folder, empty shop server and default settings that Wspolne
 * prepares. Most tests write a large or small product package, import it, and then read the shop
 * back through ShoperLib to check prices, stock, flags, photos or the captured log. Settings are
 * often changed between two imports, so the order of steps decides which rule each import runs
 * under.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SynchronizatorECommerce2Ksiegowy;
using Xunit;

namespace ShoperSklep.Tests
{
    /// <summary>
    /// Reguły i ścieżki błędów, na których stoją zadania
    /// </summary>
    public class RegulyTesty : Wspolne
    {
        /// <summary>
        /// Towar założony w sklepie ręcznie, bez powiązania z programem księgowym
        /// </summary>
        private static void TowarZalozonyWSklepie(string kod)
        {
            // The product is added straight through ShoperLib, so no link is written to
            // identifyfikatory.txt and later imports can find it only by its code. Asserting an id
            // above 0 makes a broken setup fail here instead of in a later assertion.
            Assert.True(ShoperLib.addProduct(Sesja, new Towar { Symbol = kod, NazwaTowaru = "Założony w sklepie" }, 0, 1, 0, 1, null) > 0);
        }

        [Fact]
        public void ZleHasloZatrzymujeObiePaczki()
        {
            // The wrong password is set before both imports. The count of exactly 2 login-error
            // lines shows that each package stops on the login failure separately, and the empty
            // id list shows that nothing reached the shop.
            Konfiguracja.HasloFTP = "zle-haslo";
            DuzaPaczka(Towar(1, "KUB-01", "Dom"));
            Zapisz("towaryMaly.xml", Towar(1, "KUB-01", "Dom"));
            Sklep.ZaimportujMałąPaczkęNaSklepie(Sklep.ITranslacjaMalaPaczka());

            Assert.Equal(2, Dziennik.Split('\n').Count(a => a.Contains("Wystąpił błąd logowania")));
            Assert.Empty(ShoperLib.getProductsIds(Sesja));
        }

        [Fact]
        public void TowaryZBledamiNieTrafiajaDoSklepu()
        {
            // Only KUB-01 is valid. LYZ-01 has an empty producer, VAT-01 has a rate of 7 that the
            // shop is expected not to offer, and BEZ-01 has no category. Each rejected product
            // must leave its own log line while the valid one is still imported.
            DuzaPaczka(Towar(1, "KUB-01", "Dom"), Towar(2, "LYZ-01", "Dom", producent: ""),
                Towar(3, "VAT-01", "Dom", vat: "7"), Towar(4, "BEZ-01", ""));

            Assert.Equal(new[] { "KUB-01" }, ShoperLib.getProducts(Sesja).Select(t => t.code));
            Assert.Contains("Pole producenta dla towaru LYZ-01 jest puste", Dziennik);
            Assert.Contains("Na sklepie nie ma stawki VAT 7 dla towaru o symbolu VAT-01", Dziennik);
            Assert.Contains("Nie znaleziono kategorii dla towaru BEZ-01", Dziennik);
        }

        [Fact]
        public void SynchronizujTylkoStanyZostawiaCenyWObuPaczkach()
        {
            // The first import runs with the option off, so KUB-01 exists with price 10. The
            // option is then switched on and each package kind sends a new price and stock. The
            // price must stay at 10 while the stock follows the package: 7 after the large
            // package, 6 after the small one.
            DuzaPaczka(Towar(1, "KUB-01", "Dom"));
            Konfiguracja.SynchronizujTylkoStany = true;

            DuzaPaczka(Towar(1, "KUB-01", "Dom", cena: "99", inne: "<StanDostepnyTowaru>7</StanDostepnyTowaru>"));
            Assert.Equal(10, TowarSklepu("KUB-01").stock.price);
            Assert.Equal(7, TowarSklepu("KUB-01").stock.stock);

            Zapisz("towaryMaly.xml", Towar(1, "KUB-01", "Dom", cena: "98", inne: "<StanDostepnyTowaru>6</StanDostepnyTowaru>"));
            Sklep.ZaimportujMałąPaczkęNaSklepie(Sklep.ITranslacjaMalaPaczka());
            Assert.Equal(10, TowarSklepu("KUB-01").stock.price);
            Assert.Equal(6, TowarSklepu("KUB-01").stock.stock);
        }

        [Fact]
        public void MatchowaniePoSymboluLaczyTowarZamiastDodawacBlizniaka()
        {
            // With matching by symbol on, the import must link the hand-made KUB-01 instead of
            // adding a twin. The single id and the name changing to "Towar KUB-01" show that the
            // existing product was updated.
            TowarZalozonyWSklepie("KUB-01");
            Konfiguracja.MatchowaniePoSymbolu = true;
            DuzaPaczka(Towar(1, "KUB-01", "Dom"));

            Assert.Single(ShoperLib.getProductsIds(Sesja));
            Assert.Equal("Towar KUB-01", TowarSklepu("KUB-01").translations["pl_PL"].name);
            Assert.Contains("Zmatchowano towar KUB-01 po symbolu", Dziennik);
        }

        [Fact]
        public void TowarBezIDJestDodawanyIMatchowanyBezPrzerywaniaImportu()
        {
            // This product has no ID element, and it comes first in the package so the test can
            // show that KUB-01 after it is still imported.
            string bezID = "<towar><Provider>Ksiegowy</Provider><Symbol>BEZ-ID</Symbol><NazwaTowaru>Bez ID</NazwaTowaru><NazwaGrupy>Dom</NazwaGrupy>"
                + "<ProducentNazwa>Ceramika</ProducentNazwa><StawkaVAT>23</StawkaVAT><CenaBrutto>3</CenaBrutto></towar>";
            DuzaPaczka(bezID, Towar(2, "KUB-01", "Dom"));
            Assert.Equal(new[] { "BEZ-ID", "KUB-01" }, ShoperLib.getProducts(Sesja).Select(t => t.code));

            Konfiguracja.MatchowaniePoSymbolu = true;
            // Only the price changes, from 3 to 4. Ending at 4 shows that the product without an
            // ID was found again by its symbol and updated.
            DuzaPaczka(bezID.Replace("<CenaBrutto>3", "<CenaBrutto>4"), Towar(2, "KUB-01", "Dom"));
            Assert.Equal(4, TowarSklepu("BEZ-ID").stock.price);
        }

        [Fact]
        public void OdznaczanieNieaktywnychPoSymbolu()
        {
            // OBCY-01 exists only in the shop. With the option off, the import leaves it active.
            // With the option on, it is set to active 0 because its symbol is not in the package,
            // while KUB-01 stays active.
            TowarZalozonyWSklepie("OBCY-01");
            DuzaPaczka(Towar(1, "KUB-01", "Dom"));
            Assert.Equal(1, TowarSklepu("OBCY-01").translations["pl_PL"].active);

            Konfiguracja.OdznaczanieNieaktywnychTowarowPoSymbolu = true;
            DuzaPaczka(Towar(1, "KUB-01", "Dom"));
            Assert.Equal(0, TowarSklepu("OBCY-01").translations["pl_PL"].active);
            Assert.Equal(1, TowarSklepu("KUB-01").translations["pl_PL"].active);
        }

        [Fact]
        public void UsuwajBrakujaceZdjeciaUsuwaTylkoNieopisane()
        {
            // kubek.png is listed in the package. stary.png is later uploaded straight to both
            // products, so each shop product carries one photo that the package does not describe.
            File.WriteAllBytes(Katalog + "kubek.png", new byte[] { 1 });
            File.WriteAllBytes(Katalog + "stary.png", new byte[] { 2 });
            DuzaPaczka(Towar(1, "KUB-01", "Dom", inne: "<Zdjęcia><zdjecie>kubek.png</zdjecie></Zdjęcia>"),
                Towar(2, "TAL-01", "Dom", inne: "<HttpZdjęcia><zdjecie nazwa=\"talerz.jpg\">http://zdjecia.example/talerz.jpg</zdjecie></HttpZdjęcia>"));
            foreach (string kod in new[] { "KUB-01", "TAL-01" })
                ShoperLib.saveProductPhoto(Sesja, TowarSklepu(kod).product_id, "", Katalog + "stary.png", null);

            // With the option off, the sync keeps the extra photo, so KUB-01 has 2 photos.
            foreach (Towar towar in Helpers.ListaTowarowXML())
                Sklep.SynchronizujZdjecia(towar, TowarSklepu(towar.Symbol).product_id);
            Assert.Equal(2, ZdjeciaSklepu("KUB-01").Count);

            // With the option on, the second sync leaves only the photo names the package lists.
            // This holds both for a local file (KUB-01) and for a URL photo (TAL-01), and no error
            // may be logged.
            Konfiguracja.UsuwajBrakujaceZdjecia = true;
            foreach (Towar towar in Helpers.ListaTowarowXML())
                Sklep.SynchronizujZdjecia(towar, TowarSklepu(towar.Symbol).product_id);
            Assert.Equal(new[] { "kubek.png" }, ZdjeciaSklepu("KUB-01").Select(z => z["name"]));
            Assert.Equal(new[] { "talerz.jpg" }, ZdjeciaSklepu("TAL-01").Select(z => z["name"]));
            Assert.DoesNotContain("BŁĄD", Dziennik);
        }

        [Fact]
        public void DomyslnaWagaDlaZerowejMasy()
        {
            // A mass of 0 is replaced by the default weight of 1.5, while 0,4 written with a comma
            // is kept as 0.4. The assertions compare float values.
            Konfiguracja.DomyślnaWaga = 1.5m;
            DuzaPaczka(Towar(1, "KUB-01", "Dom", inne: "<Masa>0</Masa>"), Towar(2, "HER-01", "Dom", inne: "<Masa>0,4</Masa>"));

            Assert.Equal(1.5f, TowarSklepu("KUB-01").stock.weight);
            Assert.Equal(0.4f, TowarSklepu("HER-01").stock.weight);
        }

        [Fact]
        public void LaczenieOpisowBezKrotkiegoOpisuDajeSamOpis()
        {
            // There is no "krotki" extra description, so joining the descriptions must give the
            // long description alone. The second import of the same product runs the update path
            // and must not log an error.
            Konfiguracja.ŁączOpisyNaSklepie = true;
            DuzaPaczka(Towar(1, "TAL-01", "Dom", inne: "<Opis>Talerz</Opis>"));
            Assert.Equal("Talerz", TowarSklepu("TAL-01").translations["pl_PL"].description);

            DuzaPaczka(Towar(1, "TAL-01", "Dom", inne: "<Opis>Talerz</Opis>"));
            Assert.Contains("Towar o symbolu TAL-01 jest na sklepie, zostanie zaktualizowany", Dziennik);
            Assert.DoesNotContain("BŁĄD", Dziennik);
        }

        [Fact]
        public void KategorieDodawaneSaTylkoNaBrakujacychPoziomach()
        {
            // Only "Dom" exists at first. The second product has price 0 and group "Bez ceny", and
            // no category is expected for it, so only the first product's missing levels are
            // added.
            int dom = ShoperLib.addCategory(Sesja, "Dom", "", 1, "", "", "", 0, 0);
            var drzewo = DrzewoKategorii();
            var towary = new[] { new Towar { CenaBrutto = 1, NazwaGrupy = "Dom/Kuchnia/Noże" }, new Towar { NazwaGrupy = "Bez ceny" } }.ToList();
            var lista = ShoperHelper.DodajBrakujaceKategorie(ShoperHelper.StworzNormalnaListeZKategoriami(drzewo), drzewo, towary, Sesja);

            Assert.Equal(new[] { "Dom", "Dom / Kuchnia", "Dom / Kuchnia / Noże" }, lista.Keys);
            // The new ids, sorted, match every category in the shop. This shows that the existing
            // "Dom" was reused and not created twice.
            Assert.Equal(lista.Values.OrderBy(a => a), ShoperLib.getCategories(Sesja).Select(k => k.category_id));

            string nazwa;
            // An exact path returns the leaf id and sets nazwa to its last segment. The next cases
            // fall back to the deepest known level: "Dom/Ogród" gives "Dom", and "…/Noże/Małe"
            // gives "Noże". An empty map still resolves from the tree, and an empty path gives 0.
            Assert.Equal(lista["Dom / Kuchnia / Noże"], ShoperHelper.ZnajdźKategorie(drzewo, lista, "Dom/Kuchnia/Noże", out nazwa));
            Assert.Equal("Noże", nazwa);
            Assert.Equal(dom, ShoperHelper.ZnajdźKategorie(drzewo, lista, "Dom/Ogród", out nazwa));
            Assert.Equal(lista["Dom / Kuchnia / Noże"], ShoperHelper.ZnajdźKategorie(drzewo, lista, "Dom/Kuchnia/Noże/Małe", out nazwa));
            Assert.Equal(lista["Dom / Kuchnia / Noże"], ShoperHelper.ZnajdźKategorie(DrzewoKategorii(), new Dictionary<string, int>(), "Dom/Kuchnia/Noże", out nazwa));
            Assert.Equal(0, ShoperHelper.ZnajdźKategorie(drzewo, lista, "", out nazwa));

            // For these products exactly one attribute group is expected, with lang_id 1 and
            // active 1.
            ShoperHelper.DodajBrakujaceKategorieAtrybutów(lista, drzewo, towary, Sesja);
            var grupa = ShoperLib.getAttributes(Sesja).Single();
            Assert.Equal(new[] { 1, 1 }, new[] { grupa.lang_id, grupa.active });
        }
    }
}
