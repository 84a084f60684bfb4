/*
 * Connects the synchronizer to the shop through ShoperLib, with every call using a session key
 * that KluczSesji obtains on first use and caches in kluczsesji. Three flows do real work.
 * PobierzZamowienia reads orders, using a value derived from the last imported order number,
 * together with shipping and payment lists, and writes them as zamowienia.xml in the profile
 * directory. ZaimportujDużąPaczkęNaSklepie runs in a fixed order: read shop reference data,
 * optionally pair products by symbol, add or update each accounting product, refetch the shop
 * list, deactivate products gone from accounting, then sync photos through SynchronizujZdjecia and
 * ZdjecieBinarne. The small package goes to ShoperLib.updateProducts in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SynchronizatorECommerce2Ksiegowy;
using System.Web;
using Newtonsoft.Json;
using System.Windows.Forms;
using ShoperSklep.Orders;
using System.IO;

namespace ShoperSklep
{
    /// <summary>
    /// Most members answer with constants: true for product import and export, photo import, and
    /// order, shipping, payment and category download. They answer false for order status sync, the
    /// large-package requirement, features for the small package and the unformatted address.
    /// </summary>
    class Sklep : SynchronizatorECommerce2Ksiegowy.ISklep
    {
        /// <summary>
        /// Session key cache shared by every ShoperLib call after login. It is empty until
        /// KluczSesji first logs in, and nothing in this class clears it afterwards.
        /// </summary>
        string kluczsesji = "";
        string _wersja = string.Empty;

        public System.Drawing.Size? MaksymalnyRozmiarZdjecia()
        {
            // Photos are limited to a fixed 800 by 800 size.
            return new System.Drawing.Size(800, 800);

        }

        /// <summary>
        /// Klucz sesji sklepu
        /// </summary>
        public string KluczSesji
        {
            get
            {
                // The first read logs in with the FTP login and password from the configuration
                // and caches the result. While the cached value is null or empty, each read logs
                // in again. Every other ShoperLib call in this class passes this property, so the
                // first such call in a run performs the login.
                if (string.IsNullOrEmpty(kluczsesji))
                    kluczsesji = ShoperLib.login(Konfiguracja.LoginFTP, Konfiguracja.HasloFTP);
                return kluczsesji;
            }
        }


        /// <summary>
        /// Wymaga dużej paczki dla małej paczki
        /// true -> wymaga
        /// false -> nie wymaga
        /// </summary>
        /// <returns></returns>
        public bool WymagaDużejPaczki()
        {
            return false;
        }

        /// <summary>
        /// Adres wywołania małej paczki
        /// </summary>
        /// <returns></returns>
        public string AdresWywolaniaMalejPaczki()
        {
            // Throws NotSupportedException rather than returning a value, unlike the other address
            // methods, which return an empty string.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Adres wywołania dużej paczki
        /// </summary>
        /// <returns></returns>
        public string AdresWywolaniaDuzejPaczki()
        {
            // Returns an empty string, as do the other address methods below except
            // AdresSklepuDoPrzyciskuOProgramie. Data exchange in this class goes through ShoperLib
            // calls instead of such addresses.
            return "";
        }
        /// <summary>
        /// Adres pobierania zamówień
        /// </summary>
        /// <returns></returns>
        public string AdresWywolaniaPobieraniaZamowien()
        {
            return "";
        }

        /// <summary>
        /// Adres sprawdzania licencji sklepu
        /// </summary>
        /// <returns></returns>
        public string AdresSprawdzanieLicencjiSklepu()
        {
            return "";
        }
        /// <summary>
        /// Adres wrzucania plików FTP
        /// </summary>
        /// <returns></returns>
        public string AdresFTPWrzuceniaMalejPaczki()
        {
            return "";
        }
        /// <summary>
        /// Adres FTP Wrzucenia dużej paczki
        /// </summary>
        /// <returns></returns>
        public string AdresFTPWrzuceniaDuzejPaczki()
        {
            return "";
        }
        /// <summary>
        /// Adres FTP wrzucenia plików
        /// </summary>
        /// <returns></returns>
        public string AdresFTPWrzuceniaPlikow()
        {
            return "";
        }

        public string AdresFTPWrzuceniaCSV()
        {
            return "";
        }

        /// <summary>
        /// Adres FTP z którego pobierane będą zamówienia
        /// </summary>
        /// <returns></returns>
        public string AdresFTPPobieraniaZamowien()
        {
            return "";
        }
        /// <summary>
        /// Adres potwierdzenia zamówienia
        /// </summary>
        /// <param name="id">id potwierdzanego zamówienia</param>
        /// <returns></returns>
        public string AdresPotwierdzeniaZamowienia(string id)
        {
            return "";
        }
        /// <summary>
        /// Adres Synchronizacji
        /// </summary>
        /// <returns></returns>
        public string AdresSynchronizacji()
        {
            return "";
        }
        /// <summary>
        /// Nazwa sklepu
        /// </summary>
        /// <returns></returns>
        public string NazwaSklepu()
        {
            return "Shoper";
        }
        /// <summary>
        /// Adres wysyłania błędu z importu fv na sklep
        /// </summary>
        /// <param name="idzamowienia">id zamówienia</param>
        /// <param name="trescbledu">treść błędu</param>
        /// <returns></returns>
        public string AdresWysylaniaBledow(string idzamowienia, string trescbledu)
        {
            return "";
        }
        /// <summary>
        /// Adres sklepu do okna w programie
        /// </summary>
        /// <returns></returns>
        public string AdresSklepuDoPrzyciskuOProgramie()
        {
            return "http://shoper.pl";
        }
        /// <summary>
        /// Ścieżka dużej paczki
        /// </summary>
        /// <returns></returns>
        public string ITranslacjaDuzaPaczka()
        {
            // The profile directory is joined by plain concatenation, so KatalogWybranegoProfilu
            // must already end with a path separator. The same holds for towaryMaly.xml and
            // zamowienia.xml below.
            return Konfiguracja.KatalogWybranegoProfilu + "towary.xml";
        }
        /// <summary>
        /// Ścieżka małej paczki
        /// </summary>
        /// <returns></returns>
        public string ITranslacjaMalaPaczka()
        {
            return Konfiguracja.KatalogWybranegoProfilu + "towaryMaly.xml";
        }
        /// <summary>
        /// Zwraca wersję sklepu
        /// </summary>
        /// <returns></returns>
        public string Wersja()
        {
            // Returns what the setter overload last stored, or an empty string before it is
            // called.
            return _wersja;
        }
        /// <summary>
        /// Ustawia wersję sklepu 
        /// </summary>
        /// <param name="wersja">Wersja sklepu</param>
        public void Wersja(string wersja)
        {
            _wersja = wersja;
        }
        /// <summary>
        /// Adres synchronizacji providera
        /// </summary>
        /// <returns></returns>
        public string AdresSynchronizacjiProvidera(string provider)
        {
            return "";
        }
        /// <summary>
        /// Rodzaje płatności dla sklepu
        /// NazwaPlatnosciSklepu,NazwaPlatnosciKSiegowa
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> RodzajePlatnosci()
        {
            // No mapping from shop payments to accounting payments is supplied; the dictionary is
            // empty.
            return new Dictionary<string, string>(0);
        }
        /// <summary>
        /// Pobiera zestaw kontrolek/ustawień z klasy konfiguracyjnej sklepu.
        /// </summary>
        /// <returns></returns>
        public List<Control> PobierzListeUstawien()
        {
            // The only settings page is a single TabKonfiguracja1 control.
            return new List<Control>() { new TabKonfiguracja1() };
        }
        /// <summary>
        /// Pobiera zamówienia z "ecommerce" do formatu xml.
        /// </summary>
        /// <returns></returns>
        public void PobierzZamowienia()
        {
            // Last imported order number from the configuration. A value of 0 is passed through as
            // 0, and any other value is lowered by one before ShoperLib.getOrders, e.g. 150
            // becomes 149, so 0 never turns into -1.
            var max = SynchronizatorECommerce2Ksiegowy.Konfiguracja.OstatnieZaimportowaneZamowienie;
            List<Zamówienia> zamowienia = ShoperLib.getOrders(KluczSesji, max == 0 ? 0 : max - 1);

            // Shipping and payment lists are fetched once per call and searched for each order
            // below, by shipping_id and payment_id.
            List<ShoperSklep.Dostawy.Dostawa> dostawy = ShoperLib.getShippingList(KluczSesji);
            List<ShoperSklep.Platnosci.Płatności> platnosci = ShoperLib.getPaymentList(KluczSesji);

            // The whole document is built as one string and written only at the end, so an
            // exception for any order leaves the previous zamowienia.xml untouched.
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<zamowienia>";


            foreach (Zamówienia z in zamowienia)
            {
                // Product XML and the net sum start fresh for each order; sumaNetto later becomes
                // kwota_netto together with the shipping net.
                string produkty = "";
                decimal sumaNetto = 0;
                foreach (ShoperSklep.Orders.Towar t in z.products)
                {
                    // Unit gross after the percentage discount, rounded to 2 places: a price of
                    // 123.00 with discount_perc 10 gives 123.00 - 12.30 = 110.70.
                    decimal brutto = decimal.Round(t.price -
                        (t.price * (t.discount_perc / 100)), 2);

                    // Unit net is derived from the rounded gross: 110.70 / (1 + 23 / 100) = 90.00
                    // for tax_value 23.
                    decimal netto = decimal.Round(brutto /
                        (1 + t.tax_value / 100), 2);

                    // The line net uses the rounded unit net, so quantity 2 adds 180.00 in the
                    // example above.
                    sumaNetto += netto * t.quantity;

                    // The code and name go inside CDATA through Cdata, and the id element stays
                    // empty. {7} is filled with an empty string, so nothing extra appears before
                    // the closing tag. The line totals {5} and {6} are the unit values times
                    // quantity, without further rounding.
                    produkty += string.Format(@"
<produkt>
						<id></id>
						<indeks><![CDATA[{0}]]></indeks>
						<nazwa><![CDATA[{1}]]></nazwa>
						<ilosc>{2}</ilosc>
						<netto_jedn>{3}</netto_jedn>
						<brutto_jedn>{4}</brutto_jedn>
						<netto>{5}</netto>
						<brutto>{6}</brutto>
                        {7}
					</produkt>", Cdata(t.code), Cdata(t.name), t.quantity, netto, brutto, netto * t.quantity, brutto * t.quantity, "");
                }


                // Shipping cost is taken as gross and stripped of its VAT: 12.30 at
                // shipping_vat_value 23 gives 12.30 / 1.23 = 10.00. The 100m literal makes the
                // division decimal; with 100, the int rate 23 would divide to 0 and the net would
                // equal the gross.
                decimal wysylkaNetto = decimal.Round(z.shipping_cost / (1 + z.shipping_vat_value / 100m), 2);

                // Null when no payment has this payment_id. Tekst then returns null, which
                // string.Format writes as an empty element.
                string platnosc = platnosci.FirstOrDefault(a => a.payment_id == z.payment_id)?.name;

                // The same rule applies to the shipping name, which goes through Cdata instead.
                string wysylka = dostawy.FirstOrDefault(a => a.shipping_id == z.shipping_id)?.name;

                string adrespodwysylki = "";
                // Without a delivery address, adrespodwysylki stays empty and placeholder {17}
                // below adds nothing.
                if (z.deliveryAddress != null)
                {
                    // The name joins company, first name and last name with spaces, so missing
                    // parts leave extra spaces. Email is always empty here, and only the phone is
                    // escaped as plain text instead of being put in CDATA.
                    adrespodwysylki = string.Format(@"<adres_dostawy>
<nazwa><![CDATA[{0}]]></nazwa>
<ulica><![CDATA[{1}]]></ulica>
<kod_pocztowy><![CDATA[{2}]]></kod_pocztowy>
<miasto><![CDATA[{3}]]></miasto>
<panstwo><![CDATA[{4}]]></panstwo>
<email><![CDATA[{5}]]></email>
<telefon>{6}</telefon>
</adres_dostawy>", Cdata(z.deliveryAddress.company + " " +
                            z.deliveryAddress.firstname + " " +
                            z.deliveryAddress.lastname),

                            Cdata(z.deliveryAddress.street1 + " " +
                            z.deliveryAddress.street2),

                            Cdata(z.deliveryAddress.postcode),

                            Cdata(z.deliveryAddress.city),

                            Cdata(z.deliveryAddress.country),

                            "",

                            Tekst(z.deliveryAddress.phone));

                }

                // Placeholder numbers do not follow document order: {17} is the delivery block and
                // {18} the client phone, both last in the argument list. kwota_brutto is the
                // shop's sum as given, while kwota_netto is the products' net plus wysylkaNetto.
                // Decimals are formatted with the current culture because no format provider is
                // passed.
                xml += string.Format(@"
        <zamowienie>
				<numer>{0}</numer>
				<kwota_brutto>{1}</kwota_brutto>
				<kwota_netto>{2}</kwota_netto>
				<klient>					
					<firma><![CDATA[{3}]]></firma>
					<nip>{4}</nip>
					<imie_nazwisko><![CDATA[{5}]]></imie_nazwisko>
					<adres><![CDATA[{6}]]></adres>
					<kod_pocztowy><![CDATA[{7}]]></kod_pocztowy>
					<miasto><![CDATA[{8}]]></miasto>
					<panstwo><![CDATA[{9}]]></panstwo>
					<email><![CDATA[{10}]]></email>
                    <telefon><![CDATA[{18}]]></telefon>
				</klient>
                {17}
                <produkty>{11}</produkty>
                <wysylka>
					<netto>{12}</netto>
					<brutto>{13}</brutto>
					<nazwa><![CDATA[{14}]]></nazwa>
				</wysylka>
				<platnosc_nazwa>{15}</platnosc_nazwa>
				<uwagi><![CDATA[{16}]]></uwagi>
                <typ_dokumentu><![CDATA[]]></typ_dokumentu>
    </zamowienie>", z.order_id, z.sum, sumaNetto + wysylkaNetto,
                            Cdata(z.billingAddress.company),

                            Tekst(z.billingAddress.tax_id),


                            Cdata(z.billingAddress.firstname + " " +
                            z.billingAddress.lastname),

                            Cdata(z.billingAddress.street1 + " " + z.billingAddress.street2),

                            Cdata(z.billingAddress.postcode),

                            Cdata(z.billingAddress.city),

                            Cdata(z.billingAddress.country),

                            Cdata(z.email),

                            produkty,
                            wysylkaNetto,
                            z.shipping_cost,
                            Cdata(wysylka),
                            Tekst(platnosc),
                            Cdata(z.notes),
                            adrespodwysylki,
                            Cdata(z.billingAddress.phone));
            }

            xml += @"</zamowienia>";
            // Overwrites zamowienia.xml in the profile directory. File.WriteAllText writes UTF-8
            // without a byte order mark, which matches the declared encoding.
            System.IO.File.WriteAllText(Konfiguracja.KatalogWybranegoProfilu + "zamowienia.xml", xml);

        }

        private static string Cdata(string wartosc)
        {
            // Makes text fit inside a CDATA section by splitting every ]]> across two sections:
            // a]]>b becomes a]]]]><![CDATA[>b, which a parser reads back as a]]>b. Null stays
            // null.
            return wartosc == null ? null : wartosc.Replace("]]>", "]]]]><![CDATA[>");
        }

        private static string Tekst(string wartosc)
        {
            // Escapes <, >, &, quotes and apostrophes as XML entities for values written outside
            // CDATA; null yields null.
            return System.Security.SecurityElement.Escape(wartosc);
        }
        /// <summary>
        /// Importuje dużą paczkę na sklep
        /// </summary>
        /// <param name="nazwaPliku">Nazwa pliku</param>
        public void ZaimportujDużąPaczkęNaSklepie(string nazwaPliku)
        {
            // Reading KluczSesji here performs the login if needed, and everything below runs only
            // when it returns non-null.
            if (KluczSesji != null)
            {
                Log.Tip("Uruchomienie importu dużej paczki po stronie sklepu");


                // Reference data is read once before the product loop: categories and their tree,
                // producers by name, VAT rates, attributes, units and delivery times.
                List<Kategorie> k = ShoperLib.getCategories(KluczSesji);
                var drzewko = ShoperLib.getCategoriesTree(KluczSesji, ref k);
                Dictionary<string, int> producenci = ShoperLib.getProducersIds(KluczSesji);

                List<Tax> stawkiVAT = ShoperLib.getTaxes(KluczSesji);

                //Atrybuty...
                List<Atrybuty> atrybuty = ShoperLib.getAttributes(KluczSesji);

                List<SynchronizatorECommerce2Ksiegowy.Towar> towary = SynchronizatorECommerce2Ksiegowy.Helpers.ListaTowarowXML();
                Dictionary<string, string> jednostki = ShoperLib.getUnits(KluczSesji);
                // Looks up the configured default unit by name. When found, its value string is
                // parsed as a short; otherwise unit_id stays 2. A non-numeric value makes Convert
                // throw, which ends the whole import.
                List<KeyValuePair<string, string>> us = jednostki.Where(a => a.Key == Konfiguracja.DomyslnaJednostkaMiary).ToList();

                int unit_id = 2;
                if (us != null && us.Count > 0)
                    unit_id = Convert.ToInt16(us.First().Value);

                Dictionary<string, string> dostawy = ShoperLib.getDeliveryList(KluczSesji);

                // Stays null unless a default delivery time is configured and found by name in the
                // shop's list. It is passed as is to addProduct and saveProduct.
                int? delivery_time = null;

                //Pobierz domyslny czas dostawy
                if (!string.IsNullOrEmpty(Konfiguracja.DomyslnyCzasDosatwy))
                {
                    var ds = dostawy.Where(a => a.Key == Konfiguracja.DomyslnyCzasDosatwy).ToList();
                    if (ds != null && ds.Count > 0)
                        delivery_time = Convert.ToInt16(ds.First().Value);
                }

                List<KategorieDrzewo> drzewkoKategorii = ShoperLib.getCategoriesTree(KluczSesji, ref k);
                Dictionary<string, int> listaKategorii = ShoperHelper.StworzNormalnaListeZKategoriami(drzewkoKategorii);
                // ZnajdźKategorie below resolves group names against drzewko and this name-to-id
                // dictionary returned by ShoperHelper.DodajBrakujaceKategorie.
                Dictionary<string, int> listanazwKategoriiNaSklepie = ShoperHelper.DodajBrakujaceKategorie(listaKategorii, drzewkoKategorii, towary, KluczSesji);

                // Snapshot of shop products taken before any change; the add and update loop looks
                // products up only in this list.
                List<ShoperTowar> towarySklepowe = ShoperLib.getProducts(KluczSesji);

                //=======MATCHOWANIE PO SYMBOLU==================
                Log.StatusMax(towary.Count);

                // Optional pre-pass that records, in the identifier table, pairs of shop and
                // accounting products sharing a symbol. The main loop consults that table for
                // products with a positive ID.
                if (Konfiguracja.MatchowaniePoSymbolu)
                {
                    Log.Tip("Matchowanie towarów po symbolu");

                    List<SynchronizatorECommerce2Ksiegowy.Towar> towaryKsiegowe = SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorowHelpers.ListaIDKsiegowaBezPolaczenia(towary, Program.ProviderSklepowy.NazwaSklepu());
                    List<int> towarySklepoweIDSKlepu = SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorowHelpers.ListaIDSklepuBezPolaczenia(towarySklepowe.Select(a => a.product_id).ToList(), Program.ProviderSklepowy.NazwaSklepu());



                    // For each shop ID returned by the helper, the shop code is compared with the
                    // accounting Symbol. The first accounting product with that symbol and a
                    // non-null ID is recorded, and the tip is logged only when DodajIdentyfikator
                    // returns 1.
                    foreach (int idsklepowe in towarySklepoweIDSKlepu)
                    {
                        var towarSklepowySymbol = towarySklepowe.FirstOrDefault(a => a.product_id == idsklepowe).code;

                        var towarKsiegowy = towaryKsiegowe.FirstOrDefault(a => a.Symbol == towarSklepowySymbol);
                        if (towarKsiegowy != null && towarKsiegowy.ID != null)
                        { 
                            if (SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorowHelpers.DodajIdentyfikator(new SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorow(towarKsiegowy.Provider, Program.ProviderSklepowy.NazwaSklepu(), towarKsiegowy.ID.Value, idsklepowe)) == 1)
                                Log.Tip(string.Format("Zmatchowano towar {0} po symbolu", towarKsiegowy.Symbol));
                        }
                    }
                }
                //================================================

                Log.Tip("Wysyłanie towarów na sklep");
                // p counts every accounting product, skipped ones included. Each exit path steps
                // the progress bar before continue, so the bar reaches the StatusMax set above.
                int p = 0;

                // Producers created during this run, keyed by lower-case name, so later products
                // with the same producer reuse the new ID instead of adding it again.
                Dictionary<string, int> tymczasowaListaProducentow = new Dictionary<string, int>(1000);

                foreach (SynchronizatorECommerce2Ksiegowy.Towar towar in towary)
                {
                    // Products with a gross price of 0 are only counted, never sent.
                    if (towar.CenaBrutto == 0)
                        Log.StatusPerformStep(++p);
                    else
                    {
                        ShoperTowar towarSklepowy = null;

                        // Products with a positive accounting ID are found through the identifier
                        // table; the rest, including a null ID, fall back to matching the shop
                        // code with Symbol.
                        if (towar.ID > 0 && towar.ID != null)
                        {
                            int idTowarSklep = SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorowHelpers.PobierzIdentyfikator(towar.ID.Value, towar.Provider);
                            towarSklepowy = towarySklepowe.FirstOrDefault(a => a.product_id == idTowarSklep);
                        }
                        else
                            towarSklepowy = towarySklepowe.FirstOrDefault(a => a.code == towar.Symbol);

                        // No shop match, so the product is created. Producer, VAT rate and
                        // category must all resolve, otherwise the product is logged and skipped.
                        if (towarSklepowy == null)
                        {
                            Log.Tip(string.Format("Towaru o symbolu {0} nie ma na sklepie.", towar.Symbol));
                            int producerid = -1;
                            try
                            {
                                producerid = IdProducenta(towar.ProducentNazwa, producenci, tymczasowaListaProducentow);

                                // -1 is the skip signal here, and an empty producer name gets its
                                // own message because the field is mandatory. A null name does not
                                // reach this check: ToLower in IdProducenta throws, and the catch
                                // below logs it.
                                if (producerid == -1)
                                {
                                    if (string.IsNullOrEmpty(towar.ProducentNazwa))
                                        Log.Error(string.Format("Pole producenta dla towaru {0} jest puste. Towar nie zostanie dodany - pole jest obowiązkowe.", towar.Symbol));
                                    else
                                        Log.Error(string.Format("Nie znaleziono producenta {0} dla towaru {1}", towar.ProducentNazwa, towar.Symbol));
                                    Log.StatusPerformStep(++p);
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Wystąpił błąd w trakcie przetwarzania producenta " + towar.ProducentNazwa + ":" + ex.Message, ex);
                                Log.StatusPerformStep(++p);
                                continue;
                            }

                            // VAT rates are matched as text with the decimal tail cut off: a shop
                            // value printed as 23.0 becomes 23, and an accounting rate printed as
                            // 23,00 becomes 23, so they match. Printed forms other than these
                            // leave the strings unequal, and the product is skipped.
                            var stawkaVAT = stawkiVAT.FirstOrDefault(a => a.value.ToString().Replace(".0", "") == towar.StawkaVAT.ToString().Replace(",00", ""));

                            if (stawkaVAT == null)
                            {
                                Log.Error(string.Format("Na sklepie nie ma stawki VAT {0} dla towaru o symbolu {1}", towar.StawkaVAT, towar.Symbol));
                                Log.StatusPerformStep(++p);
                                continue;
                            }

                            int categoryId = 0;
                            string nazwaKategorii;
                            try
                            {
                                // The whole NazwaGrupy string is resolved to the main category; 0
                                // means none was found, and the product is skipped.
                                categoryId = ShoperHelper.ZnajdźKategorie(drzewko, listanazwKategoriiNaSklepie, towar.NazwaGrupy, out nazwaKategorii);
                                if (categoryId == 0)
                                {
                                    Log.Error("Nie znaleziono kategorii dla towaru " + towar.Symbol);
                                    Log.StatusPerformStep(++p);
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Wystąpił błąd w trakcie przetwarzania kategorii " + towar.NazwaGrupy + ":" + ex.Message, ex);
                                Log.StatusPerformStep(++p);
                                continue;
                            }

                            //Dodajemy towary po paczce
                            int result = ShoperLib.addProduct(KluczSesji, towar, producerid, stawkaVAT.tax_id, categoryId, unit_id, delivery_time);

                            // A positive result is the new shop product ID. It is stored against
                            // the accounting ID when there is one, then every ;-separated group
                            // name is resolved and the found categories are attached. For
                            // NazwaGrupy A;B two lookups run, and names resolving to 0 are
                            // dropped.
                            if (result > 0) //Towar został dodany, dodajemy kategorie
                            {
                                if (towar.ID != null)
                                    SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorowHelpers.DodajIdentyfikator(towar.ID.Value, result, towar.Provider);
                                List<int> kategorie = new List<int>(1000);

                                foreach (string nazwa in towar.NazwaGrupy.Split(';'))
                                {
                                    int i = ShoperHelper.ZnajdźKategorie(drzewko, listanazwKategoriiNaSklepie, nazwa, out nazwaKategorii);
                                    if (i > 0)
                                        kategorie.Add(i);
                                }
                                ShoperLib.attachCategories(KluczSesji, kategorie, result);
                                Log.Tip(string.Format("Towar o symbolu {0} został dodany poprawnie, ma ID {1}", towar.Symbol, result));


                            }
                            else
                                Log.Tip(string.Format("Towar o symbolu {0} nie został dodany poprawnie", towar.Symbol));
                        }
                        else
                        {
                            try
                            {
                                Log.Tip(string.Format("Towar o symbolu {0} jest na sklepie, zostanie zaktualizowany.", towar.Symbol));
                                // Update path: the producer and VAT lookups work as for new
                                // products, all inside one try, so any exception logs the error
                                // and skips this product.
                                int producerid = IdProducenta(towar.ProducentNazwa, producenci, tymczasowaListaProducentow);

                                if (producerid == 0)
                                {
                                    Log.Error("Nie znaleziono producenta dla towaru " + towar.Symbol);
                                    Log.StatusPerformStep(++p);
                                    continue;
                                }

                                var stawkaVAT = stawkiVAT.FirstOrDefault(a => a.value.ToString().Replace(".0", "") == towar.StawkaVAT.ToString().Replace(",00", ""));

                                if (stawkaVAT == null)
                                {
                                    Log.Error(string.Format("Na sklepie nie ma stawki VAT {0} dla towaru o symbolu {1}", towar.StawkaVAT, towar.Symbol));
                                    Log.StatusPerformStep(++p);
                                    continue;
                                }


                                string nazwaKategorii = "";

                                // A missing category is logged through Log.Tip with true rather
                                // than Log.Error, and the product is skipped without saving.
                                int categoryId = ShoperHelper.ZnajdźKategorie(drzewko, listanazwKategoriiNaSklepie, towar.NazwaGrupy, out nazwaKategorii);
                                if (categoryId == 0)
                                {
                                    Log.Tip("Nie znaleziono kategorii dla towaru " + towar.Symbol, true);
                                    Log.StatusPerformStep(++p);
                                    continue;
                                }
                                
                                //Zapis produktu po ID
                                int rezultat = ShoperLib.saveProduct(KluczSesji, towar, towarSklepowy.product_id, producerid, stawkaVAT.tax_id, categoryId, unit_id, delivery_time);
                                // After saving by the existing product_id, the categories are
                                // collected from all ;-separated group names, as in the add path.
                                List<int> kategorie = new List<int>(1000);
                                foreach (string nazwa in towar.NazwaGrupy.Split(';'))
                                {
                                    int i = ShoperHelper.ZnajdźKategorie(drzewko, listanazwKategoriiNaSklepie, nazwa, out nazwaKategorii);
                                    if (i > 0)
                                        kategorie.Add(i);
                                }
                                ShoperLib.attachCategories(KluczSesji, kategorie, towarSklepowy.product_id);


                            }
                            catch (Exception ex)
                            {
                                Log.Error("Wystąpił błąd w trakcie aktualizacji towaru o symbolu" + towar.Symbol + ":" + ex.Message, ex);
                                Log.StatusPerformStep(++p);
                                continue;
                            }
                        }
                        // Common step for products that were added, failed to add, or were
                        // updated. The every-tenth tip is checked only here, so a multiple of 10
                        // reached on a skip path logs nothing.
                        Log.StatusPerformStep(++p);
                        if (p % 10 == 0)
                            Log.Tip("Wysłano " + p + " towarów");
                    }
                }
                // Refetched so that products added above take part in deactivation and photo sync.
                towarySklepowe = ShoperLib.getProducts(KluczSesji);

                Log.Tip("Odznaczanie brakujących towarów na sklepie jako nieaktywne");


                Log.StatusReset();
                Log.StatusMax(towarySklepowe.Count);

                int s = 0;

                foreach (ShoperTowar towarSklepowy in towarySklepowe)
                {
                    var towarNieaktywny = SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorowHelpers.PobierzTowarPoIDSklepu(towarSklepowy.product_id, Program.ProviderSklepowy.NazwaSklepu());

                    // towarNieaktywny is the identifier-table link for this shop ID. The shop
                    // product is marked inactive only when such a link exists and towary has no
                    // entry with the same ID and provider. Unlinked shop products are left alone
                    // in this pass.
                    if (towarNieaktywny != null && towary.FirstOrDefault(a => a.ID == towarNieaktywny.IDprodksiegowy && a.Provider == towarNieaktywny.ModulKsiegowy) == null)
                    {
                        if (ShoperLib.unactiveProduct(KluczSesji, towarSklepowy) == 1)
                            Log.Tip(string.Format("Towar o symbolu {0} został oznaczony na sklepie jako nieaktywny", towarSklepowy.code));
                    }
                    Log.StatusPerformStep(++s);
                }

                // Optional second pass by symbol: every shop product whose code matches no
                // accounting Symbol is marked inactive, whether linked or not.
                if (Konfiguracja.OdznaczanieNieaktywnychTowarowPoSymbolu)
                {
                    Log.Tip("Odznaczanie brakujących towarów na sklepie jako nieaktywne (po symbolu)");


                    Log.StatusReset();
                    Log.StatusMax(towarySklepowe.Count);

                    s = 0;

                    foreach (ShoperTowar towarsklepowy in towarySklepowe)
                    {
                        if (towary.FirstOrDefault(a => a.Symbol == towarsklepowy.code) == null)
                        {
                            if (ShoperLib.unactiveProduct(KluczSesji, towarsklepowy) == 1)
                                Log.Tip(string.Format("Towar o symbolu {0} został oznaczony na sklepie jako nieaktywny", towarsklepowy.code));
                        }
                        Log.StatusPerformStep(++s);
                    }
                }

                Log.Tip("Synchronizowanie zdjęć");

                Log.StatusReset();
                Log.StatusMax(towary.Count);

                s = 0;
                ShoperTowar towarSklepowyZdjecia = null;
                // Photo sync finds shop products the same way as the add and update loop, but in
                // the refreshed list. An exception for one product is logged, and the loop moves
                // on.
                foreach (SynchronizatorECommerce2Ksiegowy.Towar towar in towary)
                {
                    try
                    {
                        if (towar.ID > 0 && towar.ID != null)
                        {
                            int idTowarSklep = SynchronizatorECommerce2Ksiegowy.TabelaIdentyfikatorowHelpers.PobierzIdentyfikator(towar.ID.Value, towar.Provider);
                            towarSklepowyZdjecia = towarySklepowe.FirstOrDefault(a => a.product_id == idTowarSklep);
                        }
                        else
                            towarSklepowyZdjecia = towarySklepowe.FirstOrDefault(a => a.code == towar.Symbol);


                        if (towarSklepowyZdjecia != null)
                        {
                            SynchronizujZdjecia(towar, towarSklepowyZdjecia.product_id);
                            towarSklepowyZdjecia = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Wystąpił błąd w trakcie synchronizowania zdjęć dla towaru o symbolu" + towarSklepowyZdjecia.code + ":" + ex.Message, ex);
                    }
                    Log.StatusPerformStep(++s);
                }
            }
            else
                Log.Error("Wystąpił błąd logowania");
        }

        /// <summary>
        /// Zwraca ID producenta: najpierw dodanego w tym imporcie, potem istniejącego na sklepie;
        /// brakującego dodaje do sklepu i zapamiętuje w tymczasowaListaProducentow
        /// </summary>
        private int IdProducenta(string nazwaProducenta, Dictionary<string, int> producenci, Dictionary<string, int> tymczasowaListaProducentow)
        {
            // Lookups use the lower-case name, so an entry in producenci matches only under a
            // lower-case key; a null name throws here.
            var producerName = nazwaProducenta.ToLower();

            // Order matters: producers created earlier in this run take precedence, then those
            // already on the shop. Only a name found in neither is added through
            // ShoperLib.addProducer and remembered, whatever ID that call returns.
            if (tymczasowaListaProducentow.ContainsKey(producerName))
                return tymczasowaListaProducentow[producerName];
            if (producenci.ContainsKey(producerName))
                return producenci[producerName];

            int producerid = ShoperLib.addProducer(KluczSesji, nazwaProducenta);
            tymczasowaListaProducentow.Add(producerName, producerid);
            return producerid;
        }

        /// <summary>
        /// Pobiera listę zdjęć wymaganych przez sklep, nie używane
        /// </summary>
        /// <returns></returns>
        public List<string> PobierzListeZdjec()
        {
            return new List<string>(0);
        }
        /// <summary>
        /// Synchronizuje zdjęcia z towaru XML
        /// </summary>
        /// <param name="towarXML"></param>
        /// <param name="idTowaru"></param>
        public void SynchronizujZdjecia(SynchronizatorECommerce2Ksiegowy.Towar towarXML, int idTowaru)
        {
            if (towarXML == null)
                return;

            // Shop photos for the product, keyed by name, with the photo ID as the value.
            Dictionary<string, int> zdjeciaSklep = ShoperLib.getProductPhoto(KluczSesji, idTowaru);

            if (Konfiguracja.UsuwajBrakujaceZdjecia)
            {
                // Names from both the Zdjęcia list and the HttpZdjęcia keys are normalised to
                // lower case with underscores turned into spaces, e.g. Front_View.JPG becomes
                // front view.jpg. Any shop photo whose key is not in that list is deleted; shop
                // keys are compared as they are, so they must already be in this form to survive.
                List<string> czysteZdjecia = new List<string>(towarXML.Zdjęcia.Count);

                foreach (string zdjecie in towarXML.Zdjęcia.Concat(towarXML.HttpZdjęcia.Keys))
                    czysteZdjecia.Add(zdjecie.ToLower().Replace("_", " "));

                var zdjecianausunięcie = zdjeciaSklep.Where(p => !czysteZdjecia.Contains(p.Key)).ToList();


                foreach (KeyValuePair<string, int> z in zdjecianausunięcie)
                {
                    Log.Tip(string.Format("Usuwanie zdjęcia o ID {0} dla towaru o symbolu {1}", z.Value, towarXML.Symbol));
                    ShoperLib.deleteProductPhoto(KluczSesji, idTowaru, z.Value);
                }
            }

            // When HttpZdjęcia has entries, only those are processed and Zdjęcia is not uploaded;
            // otherwise every Zdjęcia entry goes through ZdjecieBinarne.
            if (towarXML.HttpZdjęcia != null && towarXML.HttpZdjęcia.Count > 0)
            {
                foreach (var zdjecie in towarXML.HttpZdjęcia)
                {
                    string zdjecieczyste = zdjecie.Key.ToLower().Replace("_", " ");

                    // A local file whose path ends in miniaturki\ plus the original or normalised
                    // name is uploaded as a file. Otherwise the photo is sent by its key and
                    // value, with a null photo ID when neither form of the name is on the shop. If
                    // either form is on the shop, it is sent with the existing ID, looked up under
                    // the normalised name.
                    if (SynchronizatorECommerce2Ksiegowy.Helpers.ListaPlikow.FirstOrDefault(a => a.EndsWith("miniaturki\\" + zdjecie.Key)
                        || a.EndsWith("miniaturki\\" + zdjecieczyste)) != null)
                    {
                        ZdjecieBinarne(idTowaru, zdjeciaSklep, zdjecie.Key);
                    }
                    else
                        if (!zdjeciaSklep.ContainsKey(zdjecie.Key) && !zdjeciaSklep.ContainsKey(zdjecieczyste))
                        ShoperLib.saveProductPhoto(KluczSesji, idTowaru, zdjecie.Key, zdjecie.Value, null);
                    else
                            ShoperLib.saveProductPhoto(KluczSesji, idTowaru, zdjecie.Key, zdjecie.Value, zdjeciaSklep[zdjecieczyste]);

                }
            }
            else
                foreach (string zdjecie in towarXML.Zdjęcia)
                {
                    // Each Zdjęcia name is matched against local files and sent with or without an
                    // existing shop photo ID, as ZdjecieBinarne decides.
                    ZdjecieBinarne(idTowaru, zdjeciaSklep, zdjecie);

                }


        }

        private void ZdjecieBinarne(int idTowaru, Dictionary<string, int> listaZdjecZeSklepu, string zdjecie)
        {
            string plik;

            // The normalised name decides between a new upload with a null photo ID and one passed
            // with the existing shop photo ID. Either way, the file is the first path in
            // Helpers.ListaPlikow ending with the normalised or lower-cased name, and nothing is
            // sent when none matches. EndsWith is case-sensitive, so only paths ending in the
            // lower-case file name match.
            var zdjecieczyste = zdjecie.ToLower().Replace("_", " ");
            if (!listaZdjecZeSklepu.ContainsKey(zdjecieczyste))
            {
                plik = SynchronizatorECommerce2Ksiegowy.Helpers.ListaPlikow.Where(a => a.EndsWith(zdjecieczyste) || a.EndsWith(zdjecie.ToLower())).FirstOrDefault();
                if (plik != null)
                    ShoperLib.saveProductPhoto(KluczSesji, idTowaru, "", plik, null);
            }
            else
            {
                plik = SynchronizatorECommerce2Ksiegowy.Helpers.ListaPlikow.Where(a => a.EndsWith(zdjecieczyste) || a.EndsWith(zdjecie.ToLower())).FirstOrDefault();

                if (plik != null)
                    ShoperLib.saveProductPhoto(KluczSesji, idTowaru, "", plik, listaZdjecZeSklepu[zdjecieczyste]);
            }
        }


        /// <summary>
        /// Importuje małą paczkę na sklep
        /// </summary>
        /// <param name="nazwaPliku">Nazwa pliku</param>
        public void ZaimportujMałąPaczkęNaSklepie(string nazwaPliku)
        {
            // Login works as in the large import. The small-package products and the current shop
            // products are then handed to ShoperLib.updateProducts in one call, after the progress
            // maximum is set to the product count.
            if (KluczSesji != null)
            {
                Log.Tip("Uruchomienie importu małej paczki po stronie sklepu");

                List<SynchronizatorECommerce2Ksiegowy.Towar> towary = SynchronizatorECommerce2Ksiegowy.Helpers.ListaTowarowMałyXML();

                var towarySklepowe = ShoperLib.getProducts(KluczSesji);

                Log.StatusMax(towary.Count);
                Log.Tip("Wysyłanie towarów na sklep");

                ShoperLib.updateProducts(KluczSesji, towarySklepowe, towary);
            }
            else
                Log.Error("Wystąpił błąd logowania");
        }

        /// <summary>
        /// Obsługuje pobieranie towarów ze sklepu do programu księgowego
        /// true -> tak
        /// false -> nie
        /// </summary>
        /// <returns></returns>
        public bool ObslugujeEksportTowarow()
        {
            return true;
        }
        /// <summary>
        /// Obsługuje wysłanie towarów na sklep
        /// true -> tak
        /// false -> nie
        /// </summary>
        /// <returns></returns>
        public bool ObslugujeImportTowarow()
        {
            return true;
        }
        /// <summary>
        /// Wykonuje import zdjęć po stronie sklepu
        /// true -> tak
        /// false -> nie
        /// </summary>
        /// <returns></returns>
        public bool ImportZdjecPoStronieSklepu()
        {
            return true;
        }
        /// <summary>
        /// Obsługuje pobieranie zamówień
        /// </summary>
        /// <returns></returns>
        public bool ObsługujePobieranieZamówień()
        {
            return true;
        }
        /// <summary>
        /// Adres sklepu bez formatowania
        /// true -> adres nie będzie modyfikowany
        /// false -> Brak formatowania...
        /// </summary>
        /// <returns></returns>
        public bool AdresSklepuBezFormatowania()
        {
            return false;
        }
        /// <summary>
        /// Zmienia statusy zamówień
        /// </summary>
        public void ZmienStatusyZamowien(List<SynchronizatorECommerce2Ksiegowy.ZamowienieGlobal> listaZamowien)
        {

        }
        /// <summary>
        /// Adres zmiany statusu zamówienia
        /// </summary>
        /// <returns></returns>
        public string AdresZmianyStatusuZamowienia(string id)
        {
            return "";
        }
        /// <summary>
        /// Obsługuje dokonywanie synchronizacji statusów zamówień
        /// </summary>
        /// <returns></returns>
        public bool ObsługujeSynchronizacjęStatusówZamówień()
        {
            return false;
        }

        /// <summary>
        /// Obsługuje pobieranie dostaw
        /// </summary>
        /// <returns></returns>
        public bool ObsługujePobieranieDostaw()
        {
            return true;
        }

        /// <summary>
        /// Pobiera dostawy ze sklepu.
        /// </summary>
        /// <returns></returns>
        public List<string> PobierzDostawy()
        {
            // Like every ShoperLib call here, this uses KluczSesji, which logs in on first use.
            return ShoperLib.getShippingNames(KluczSesji);
        }

        /// <summary>
        /// Usuwa producentów
        /// </summary>
        public void UsunProducentow()
        {
            // Delegates the deletion to ShoperLib with the session key; UsunKategorie, UsunTowary
            // and UsunZdjecia below do the same for categories, products and photos.
            ShoperLib.deleteProducers(KluczSesji);
        }
        /// <summary>
        /// Usuwa kategorię
        /// </summary>
        public void UsunKategorie()
        {
            ShoperLib.deleteAllCategories(KluczSesji);
        }
        /// <summary>
        /// Usuwa towary
        /// </summary>
        public void UsunTowary()
        {
            ShoperLib.deleteProducts(KluczSesji);
        }
        /// <summary>
        /// Usuwa zdjęcia
        /// </summary>
        public void UsunZdjecia()
        {
            ShoperLib.deleteAllPhotos(KluczSesji);
        }
        /// <summary>
        /// Obsługuje pobieranie listy płatności
        /// </summary>
        /// <returns></returns>
        public bool ObsługujePobieraniePlatnosci()
        {
            return true;
        }

        /// <summary>
        /// Pobiera płatności
        /// </summary>
        /// <returns></returns>
        public List<string> PobierzPlatnosci()
        {
            // Takes the title from the first translation of each payment; a payment without
            // translations makes First throw.
            return ShoperLib.getPaymentList(KluczSesji).Select(a => a.translations.First().Value.title).ToList();
        }
        /// <summary>
        /// Obługuje pobieranie listy kategorii
        /// </summary>
        /// <returns></returns>
        public bool ObsługujePobieranieKategorii()
        {
            return true;
        }
        /// <summary>
        /// Pobiera listę kategorii
        /// </summary>
        /// <returns></returns>
        public List<string> PobierzListeKateogrii()
        {
            // Builds the category tree, flattens it with ShoperHelper and returns only the names,
            // which are the keys of the flattened dictionary.
            List<Kategorie> k = ShoperLib.getCategories(KluczSesji);
            var drzewko = ShoperLib.getCategoriesTree(KluczSesji, ref k);
            var lista = ShoperHelper.StworzNormalnaListeZKategoriami(drzewko);
            return lista.Select(a => a.Key).ToList();
        }

        public bool WymagaCechDlaMalejpaczki()
        {
            return false;
        }

        public List<SynchronizatorECommerce2Ksiegowy.Towar> PobierzTowary()
        {
            // Returns an empty list with capacity 0, so no products are read back from the shop
            // here.
            return new List<SynchronizatorECommerce2Ksiegowy.Towar>(0);
        }
    }
}
