/*
 * Runs each plugin task through ISklep the way the host does, one test per task. Tests build state
 * with the Wspolne helpers and check the result directly in the shop or in files in the profile
 * folder. The tasks covered are large and small imports, photo sync, order download, shop lists,
 * bulk deletes and the provider's description.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SynchronizatorECommerce2Ksiegowy;
using Xunit;

namespace ShoperSklep.Tests
{
    /// <summary>
    /// Po jednym teście na zadanie wtyczki, wywołane przez ISklep jak u gospodarza
    /// </summary>
    public class ZadaniaTesty : Wspolne
    {
        /// <summary>
        /// The short description is sent as an extra description named "krotki". With joined
        /// descriptions it must open the product description, followed by two line breaks.
        /// </summary>
        private const string Opis = "<DodatkoweOpisy><opis nazwa=\"krotki\">Krótki</opis></DodatkoweOpisy>";

        private static int[] KategorieTowaru(ShoperTowar towar)
        {
            // The response is keyed by the product id as a string and holds an array of category
            // ids.
            var odpowiedz = (Dictionary<string, object>)ShoperLib.productCategory(Sesja, towar.product_id);
            return ((object[])odpowiedz[towar.product_id.ToString()]).Cast<int>().ToArray();
        }

        [Fact]
        public void DuzaPaczkaZakladaKategorieProducentowITowary()
        {
            Konfiguracja.DomyslnaJednostkaMiary = "szt.";
            Konfiguracja.DomyslnyCzasDosatwy = "3 dni";
            Konfiguracja.ŁączOpisyNaSklepie = true;
            // KUB-01 uses a comma decimal and two paths joined by ;, so it must land in the leaf
            // of each path: "Dom / Kuchnia" and "Prezenty". The expected ids are 1 for unit
            // "szt.", 2 for delivery "3 dni", 1 for VAT 23 and 3 for VAT 5. Producers are listed
            // under lower-case names. The 13-digit EAN is kept, while "12345" ends up empty.
            DuzaPaczka(Towar(1, "KUB-01", "Dom/Kuchnia;Prezenty", cena: "19,99", inne: Opis + "<PodstawowyKodKreskowy>5901234123457</PodstawowyKodKreskowy>"),
                Towar(2, "HER-01", "Spożywcze/Herbata", "Herbaciarnia", "5", inne: Opis + "<PodstawowyKodKreskowy>12345</PodstawowyKodKreskowy>"));

            var kategorie = ShoperHelper.StworzNormalnaListeZKategoriami(DrzewoKategorii());
            Assert.Equal(new[] { "Dom", "Dom / Kuchnia", "Prezenty", "Spożywcze", "Spożywcze / Herbata" }, kategorie.Keys.OrderBy(a => a));
            Assert.Equal(new[] { "ceramika", "herbaciarnia" }, ShoperLib.getProducersIds(Sesja).Keys.OrderBy(a => a));

            var kubek = TowarSklepu("KUB-01");
            Assert.Equal(19.99, kubek.stock.price);
            Assert.Equal(5, kubek.stock.stock);
            Assert.Equal(1, kubek.tax_id);
            Assert.Equal(1, kubek.unit_id);
            Assert.Equal(2, kubek.stock.delivery_id);
            Assert.StartsWith("Krótki<br/><br/>", kubek.translations["pl_PL"].description);
            Assert.Equal("5901234123457", ((Dictionary<string, object>)Wywolaj("product.info", kubek.product_id, true, true, true, true))["ean"]);
            Assert.Equal(new[] { kategorie["Dom / Kuchnia"], kategorie["Prezenty"] }, KategorieTowaru(kubek));

            var herbata = TowarSklepu("HER-01");
            Assert.Equal(3, herbata.tax_id);
            Assert.Equal("", ((Dictionary<string, object>)Wywolaj("product.info", herbata.product_id, true, true, true, true))["ean"]);
            Assert.Equal(new[] { kategorie["Spożywcze / Herbata"] }, KategorieTowaru(herbata));
        }

        [Fact]
        public void DrugaDuzaPaczkaAktualizujeTowaryIDezaktywujeUsuniete()
        {
            DuzaPaczka(Towar(1, "KUB-01", "Dom"), Towar(2, "HER-01", "Dom"));
            // The second package drops HER-01 and adds SZK-01 with a new producer. The result is 3
            // products and 2 producers, and HER-01 is set inactive instead of deleted.
            DuzaPaczka(Towar(3, "SZK-01", "Dom", "Porcelana"), Towar(1, "KUB-01", "Dom", "Porcelana", cena: "12,5"));

            Assert.Equal(3, ShoperLib.getProductsIds(Sesja).Count);
            Assert.Equal(2, ShoperLib.getProducersIdsOnlyID(Sesja).Count);
            Assert.Equal(12.5, TowarSklepu("KUB-01").stock.price);
            Assert.Equal(1, TowarSklepu("KUB-01").translations["pl_PL"].active);
            Assert.Equal(0, TowarSklepu("HER-01").translations["pl_PL"].active);
            Assert.Contains("Towar o symbolu KUB-01 jest na sklepie, zostanie zaktualizowany.", Dziennik);
        }

        [Fact]
        public void SynchronizacjaZdjecWysylaPlikiIAdresyIAktualizujeIstniejace()
        {
            // The local photo is 3 bytes long, so the shop reports size 3. URL photos keep their
            // address, whether http or https.
            File.WriteAllBytes(Katalog + "kubek.png", new byte[] { 1, 2, 3 });
            DuzaPaczka(Towar(1, "KUB-01", "Dom", inne: "<Zdjęcia><zdjecie>kubek.png</zdjecie></Zdjęcia>"),
                Towar(2, "TAL-01", "Dom", inne: "<HttpZdjęcia><zdjecie nazwa=\"talerz.jpg\">http://zdjecia.example/talerz.jpg</zdjecie></HttpZdjęcia>"),
                Towar(3, "MIS-01", "Dom", inne: "<HttpZdjęcia><zdjecie nazwa=\"miska.jpg\">https://zdjecia.example/miska.jpg</zdjecie></HttpZdjęcia>"));

            foreach (Towar towar in Helpers.ListaTowarowXML())
                Sklep.SynchronizujZdjecia(towar, TowarSklepu(towar.Symbol).product_id);

            Assert.Equal("https://zdjecia.example/miska.jpg", ZdjeciaSklepu("MIS-01").Single()["url"]);
            var kubek = ZdjeciaSklepu("KUB-01").Single();
            Assert.Equal("kubek.png", kubek["name"]);
            Assert.Equal(3, kubek["size"]);
            var talerz = ZdjeciaSklepu("TAL-01").Single();
            Assert.Equal("talerz.jpg", talerz["name"]);
            Assert.Equal("http://zdjecia.example/talerz.jpg", talerz["url"]);
        }

        [Fact]
        public void MalaPaczkaZapisujeStanyICeny()
        {
            DuzaPaczka(Towar(1, "KUB-01", "Dom"), Towar(2, "HER-01", "Dom"));
            // The small package carries only the ID, Provider, Symbol, price and stock. KUB-01
            // gets 21.49 and stock 8, while HER-01, which is absent, keeps its price of 10.
            Zapisz("towaryMaly.xml", "<towar><ID>1</ID><Provider>Ksiegowy</Provider><Symbol>KUB-01</Symbol><CenaBrutto>21,49</CenaBrutto><StanDostepnyTowaru>8</StanDostepnyTowaru></towar>");
            Sklep.ZaimportujMałąPaczkęNaSklepie(Sklep.ITranslacjaMalaPaczka());

            Assert.Equal(21.49, TowarSklepu("KUB-01").stock.price);
            Assert.Equal(8, TowarSklepu("KUB-01").stock.stock);
            Assert.Equal(10, TowarSklepu("HER-01").stock.price);
        }

        [Fact]
        public void ZamowieniaPoOstatnimZaimportowanymTrafiajaDoPliku()
        {
            // With 102 as the last imported order, the file is expected to hold orders 102, 103
            // and 104. So the stored number itself is included again.
            Konfiguracja.OstatnieZaimportowaneZamowienie = 102;
            Sklep.PobierzZamowienia();

            var zamowienia = XDocument.Load(Katalog + "zamowienia.xml").Root.Elements("zamowienie").ToList();
            Assert.Equal(new[] { "102", "103", "104" }, zamowienia.Select(z => z.Element("numer").Value));
            var zamowienie = zamowienia.First();
            // Amounts in the order file use a dot as the decimal separator, unlike the comma in
            // the input packages. Most keep two decimals, while the gross line values are expected
            // without them.
            Assert.Equal("88.81", zamowienie.Element("kwota_netto").Value);
            Assert.Equal(new[] { "12.20", "36.60", "15", "45" }, new[] { "netto_jedn", "netto", "brutto_jedn", "brutto" }
                .Select(a => zamowienie.Element("produkty").Element("produkt").Element(a).Value));
            Assert.Equal("Anna Nowak", zamowienie.Element("klient").Element("imie_nazwisko").Value);
            Assert.Equal("ul. Polna 5", zamowienie.Element("adres_dostawy").Element("ulica").Value.Trim());
            Assert.Equal(new[] { "TAL-01", "HER-01" }, zamowienie.Element("produkty").Elements("produkt").Select(p => p.Element("indeks").Value));
            Assert.Equal("Paczkomat", zamowienie.Element("wysylka").Element("nazwa").Value);
            Assert.Equal("9.35", zamowienie.Element("wysylka").Element("netto").Value);
            Assert.Equal("cod", zamowienie.Element("platnosc_nazwa").Value);
            Assert.Equal("Odbiór po 16:00", zamowienia[1].Element("uwagi").Value);
            // For the last order, both the shipping name and the payment name must be empty.
            Assert.Equal("", zamowienia.Last().Element("wysylka").Element("nazwa").Value + zamowienia.Last().Element("platnosc_nazwa").Value);
        }

        [Fact]
        public void ListyDostawPlatnosciIKategorii()
        {
            DuzaPaczka(Towar(1, "KUB-01", "Dom/Kuchnia;Prezenty"));

            // Each list is compared in order, so the plugin must keep the order in which the shop
            // returns them.
            Assert.Equal(new[] { "Kurier", "Paczkomat", "Odbiór osobisty" }, Sklep.PobierzDostawy());
            Assert.Equal(new[] { "Przelew bankowy", "Za pobraniem", "Gotówka przy odbiorze" }, Sklep.PobierzPlatnosci());
            Assert.Equal(new[] { "Dom", "Dom / Kuchnia", "Prezenty" }, Sklep.PobierzListeKateogrii());
        }

        [Fact]
        public void UsuwanieZdjecTowarowProducentowIKategorii()
        {
            File.WriteAllBytes(Katalog + "kubek.png", new byte[] { 1 });
            DuzaPaczka(Towar(1, "KUB-01", "Dom/Kuchnia", inne: "<Zdjęcia><zdjecie>kubek.png</zdjecie></Zdjęcia>"));

            Sklep.UsunZdjecia();
            Assert.Empty(ZdjeciaSklepu("KUB-01"));
            string sesja = Sesja;
            // 200 extra products are added so that UsunTowary must remove a larger set. The
            // assertion checks that every product is gone.
            for (int i = 0; i < 200; i++)
                ShoperLib.addProduct(sesja, new Towar { Symbol = "T-" + i, NazwaTowaru = "Towar" }, 0, 1, 0, 1, null);
            Sklep.UsunTowary();
            Assert.Empty(ShoperLib.getProductsIds(Sesja));
            Sklep.UsunProducentow();
            Assert.Empty(ShoperLib.getProducersIds(Sesja));
            Sklep.UsunKategorie();
            Assert.Empty(ShoperLib.getCategories(Sesja));
        }

        [Fact]
        public void OpisProvideraDlaGospodarza()
        {
            // These are the values the host reads to decide which tasks and packages to offer. The
            // version passed to Wersja must be returned unchanged.
            Assert.Equal("Shoper", Sklep.NazwaSklepu());
            Assert.Equal(Katalog + "towary.xml", Sklep.ITranslacjaDuzaPaczka());
            Assert.Equal(Katalog + "towaryMaly.xml", Sklep.ITranslacjaMalaPaczka());
            Assert.Equal(new System.Drawing.Size(800, 800), Sklep.MaksymalnyRozmiarZdjecia());
            Assert.True(Sklep.ObslugujeImportTowarow() && Sklep.ObsługujePobieranieZamówień() && Sklep.ObsługujePobieranieKategorii());
            Assert.False(Sklep.WymagaDużejPaczki() || Sklep.ObsługujeSynchronizacjęStatusówZamówień());
            Sklep.Wersja("5.1");
            Assert.Equal("5.1", Sklep.Wersja());
        }
    }
}
