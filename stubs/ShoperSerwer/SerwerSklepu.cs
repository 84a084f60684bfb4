// Zastępstwo webapi sklepu Shoper (JSON-RPC pod {adres sklepu}webapi/json/). Prawdziwego sklepu nie da się
// tu mieć: ten serwer trzyma stan sklepu w pamięci, wczytany z pliku danych (sklep.json), i wykonuje
// naprawdę metody, których używa ShoperLib. Nasłuchuje tylko na 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace ShoperSerwer
{
    /// <summary>
    /// Serwer webapi sklepu Shoper
    /// </summary>
    public class SerwerSklepu : IDisposable
    {
        private readonly HttpListener nasluch = new HttpListener();
        private readonly JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        /// <summary>
        /// Dane sklepu z pliku: użytkownik API, podatki, jednostki, czasy dostawy, wysyłki, płatności, zamówienia
        /// </summary>
        private readonly Dictionary<string, object> dane;

        /// <summary>
        /// Sesje i komunikaty walidacji ostatniego wywołania, które zwróciło -1
        /// </summary>
        private readonly Dictionary<string, List<string>> sesje = new Dictionary<string, List<string>>();
        /// <summary>
        /// Identifiers for created categories, producers, products, images and attribute groups
        /// count from 1 on every start, because nothing sets these counters from the data file. A
        /// real shop continues numbering from the records it already has.
        /// </summary>
        private readonly Dictionary<string, int> ostatnieID = new Dictionary<string, int>();
        /// <summary>
        /// These lists start empty on every run and exist only in memory, so anything created
        /// through the API is lost when the process ends. A real shop keeps its categories,
        /// producers, products, images and attribute groups between sessions.
        /// </summary>
        private readonly List<Dictionary<string, object>> kategorie = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> producenci = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> produkty = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> zdjecia = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> grupyAtrybutow = new List<Dictionary<string, object>>();
        private readonly Dictionary<int, List<int>> kategorieProduktow = new Dictionary<int, List<int>>();

        /// <summary>
        /// Wczytuje stan sklepu i zaczyna nasłuchiwać pod prefiksem (np. http://127.0.0.1:8080/)
        /// </summary>
        public SerwerSklepu(string prefiks, string plikDanych)
        {
            if (!prefiks.StartsWith("http://127.0.0.1:"))
                throw new ArgumentException("Serwer nasłuchuje tylko na 127.0.0.1, np. http://127.0.0.1:8080/");
            dane = (Dictionary<string, object>)json.DeserializeObject(File.ReadAllText(plikDanych));
            nasluch.Prefixes.Add(prefiks);
            nasluch.Start();
            new Thread(Obsluguj) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            nasluch.Close();
        }

        private void Obsluguj()
        {
            while (nasluch.IsListening)
            {
                HttpListenerContext kontekst;
                try
                {
                    kontekst = nasluch.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string odpowiedz;
                try
                {
                    string tresc = new StreamReader(kontekst.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    if (tresc.StartsWith("json="))
                        tresc = tresc.Substring(5);
                    var zapytanie = (Dictionary<string, object>)json.DeserializeObject(tresc);
                    odpowiedz = json.Serialize(Wywolaj((string)zapytanie["method"], (object[])zapytanie["params"]));
                }
                catch (Exception ex)
                {
                    odpowiedz = json.Serialize(Blad("Nieprawidłowe zapytanie: " + ex.Message, 1));
                }
                byte[] bajty = Encoding.UTF8.GetBytes(odpowiedz);
                kontekst.Response.StatusCode = 200;
                kontekst.Response.ContentType = "application/json; charset=utf-8";
                kontekst.Response.OutputStream.Write(bajty, 0, bajty.Length);
                kontekst.Response.Close();
            }
        }

        /// <summary>
        /// login(login, hasło) albo call(sesja, metoda, parametry)
        /// </summary>
        private object Wywolaj(string metoda, object[] parametry)
        {
            if (metoda == "login")
            {
                if (!Equals(parametry[0], dane["login"]) || !Equals(parametry[1], dane["haslo"]))
                    return Blad("Nieprawidłowy login lub hasło", 2);
                string nowaSesja = Guid.NewGuid().ToString("N");
                sesje.Add(nowaSesja, new List<string>());
                return nowaSesja;
            }
            if (metoda != "call")
                return Blad("Nieznana metoda " + metoda, 3);

            string sesja = parametry[0] as string;
            if (sesja == null || !sesje.ContainsKey(sesja))
                return Blad("Nieprawidłowa lub wygasła sesja", 4);

            // category.create podaje parametry jako obiekt, którego wartości są kolejnymi argumentami
            var obiekt = parametry[2] as Dictionary<string, object>;
            object[] argumenty = obiekt != null ? obiekt.Values.ToArray() : parametry[2] as object[] ?? new object[0];
            try
            {
                return WywolajMetode((string)parametry[1], argumenty, sesja);
            }
            catch (BladWalidacji ex)
            {
                sesje[sesja] = ex.Komunikaty.ToList();
                return -1;
            }
        }

        private object WywolajMetode(string metoda, object[] a, string sesja)
        {
            List<int> id;
            switch (metoda)
            {
                case "internals.validation.errors":
                    string[] bledy = sesje[sesja].ToArray();
                    sesje[sesja].Clear();
                    return bledy;

                case "category.list":
                    return kategorie;
                case "category.tree":
                    return Drzewo(0);
                case "category.create":
                    return UtworzKategorie(Slownik(a[0]));
                case "category.list.delete":
                    UsunKategorie(Liczby(a[0]));
                    return 1;

                case "producer.create":
                    if (string.IsNullOrEmpty(Slownik(a[0])["name"] as string))
                        throw new BladWalidacji("Nazwa producenta nie może być pusta");
                    return Dodaj(producenci, Slownik(a[0]), "producer_id");
                case "producer.list":
                    return producenci;
                case "producer.list.delete":
                    id = Liczby(a[0]);
                    producenci.RemoveAll(p => id.Contains(Id(p, "producer_id")));
                    return 1;

                case "product.create":
                    return UtworzTowar(Slownik(a[0]));
                case "product.save":
                    Scal(Towar(a[0]), Slownik(a[1]));
                    return 1;
                case "product.list":
                    if (!(bool)a[0])
                        return produkty.Select(p => p["product_id"]).ToArray();
                    var wybrane = a[5] == null ? produkty : Liczby(a[5]).Select(i => produkty.FirstOrDefault(p => Id(p, "product_id") == i)).Where(p => p != null);
                    return wybrane.Select(PelnyTowar).ToArray();
                case "product.list.save":
                    foreach (var zmiana in Slownik(a[0]))
                    {
                        var towar = produkty.FirstOrDefault(p => p["product_id"].ToString() == zmiana.Key);
                        if (towar != null)
                            Scal(towar, Slownik(zmiana.Value));
                    }
                    return 1;
                case "product.list.delete":
                    id = Liczby(a[0]);
                    produkty.RemoveAll(p => id.Contains(Id(p, "product_id")));
                    zdjecia.RemoveAll(z => id.Contains(Id(z, "product_id")));
                    id.ForEach(i => kategorieProduktow.Remove(i));
                    return 1;
                case "product.info":
                    return PelnyTowar(Towar(a[0]));

                case "product.categories.attach":
                    return PrzypiszKategorie(Id(Towar(a[0]), "product_id"), Liczby(a[1]));
                case "product.categories.list":
                    return Liczby(a[0]).ToDictionary(i => i.ToString(), i => KategorieTowaru(i).ToArray());
                case "product.categories.detach":
                    id = Liczby(a[1]);
                    KategorieTowaru(Id(Towar(a[0]), "product_id")).RemoveAll(id.Contains);
                    return 1;

                case "product.images":
                    return ZdjeciaTowaru(Convert.ToInt32(a[0]));
                case "product.image.save":
                    return ZapiszZdjecie(Id(Towar(a[0]), "product_id"), Slownik(a[1]));
                case "product.image.delete":
                    int usuniete = zdjecia.RemoveAll(z => Id(z, "product_id") == Convert.ToInt32(a[0]) && Id(z, "gfx_id") == Convert.ToInt32(a[1]));
                    if (usuniete == 0)
                        sesje[sesja] = new List<string> { string.Format("Towar o ID {0} nie ma zdjęcia o ID {1}", a[0], a[1]) };
                    return usuniete;

                case "tax.list":
                    return dane["podatki"];
                case "unit.list":
                    return dane["jednostki"];
                case "delivery.list":
                    return dane["czasyDostawy"];
                case "shipping.list":
                    return dane["wysylki"];
                case "payment.list":
                    return dane["platnosci"];
                case "attribute.group.list":
                    return grupyAtrybutow;
                case "attribute.group.create":
                    if (string.IsNullOrEmpty(Slownik(a[0])["name"] as string))
                        throw new BladWalidacji("Nazwa grupy atrybutów nie może być pusta");
                    Slownik(a[0])["attributes"] = new object[0];
                    return Dodaj(grupyAtrybutow, Slownik(a[0]), "pres_id");

                case "order.new.list":
                    int ostatnie = Convert.ToInt32(a[2]);
                    // Orders come only from the data file, and no method in this server adds or
                    // changes one. Orders placed in a real shop therefore never show up here.
                    return ((object[])dane["zamowienia"]).Cast<Dictionary<string, object>>()
                        .Where(z => Id(z, "order_id") > ostatnie).OrderBy(z => Id(z, "order_id")).ToArray();
            }
            return Blad("Nieznana metoda " + metoda, 3);
        }

        private int UtworzKategorie(Dictionary<string, object> kategoria)
        {
            if (string.IsNullOrEmpty(NazwaPolska(kategoria)))
                throw new BladWalidacji("Nazwa kategorii nie może być pusta");
            int rodzic = Id(kategoria, "parent_id");
            if (rodzic != 0 && !kategorie.Any(k => Id(k, "category_id") == rodzic))
                throw new BladWalidacji("Nie ma kategorii nadrzędnej o ID " + rodzic);
            kategoria["root"] = rodzic == 0 ? 1 : 0;
            return Dodaj(kategorie, kategoria, "category_id");
        }

        /// <summary>
        /// Gałęzie drzewa kategorii pod danym rodzicem: {id, children}
        /// </summary>
        private object[] Drzewo(int rodzic)
        {
            return kategorie.Where(k => Id(k, "parent_id") == rodzic)
                .Select(k => new Dictionary<string, object> { { "id", k["category_id"] }, { "children", Drzewo(Id(k, "category_id")) } }).ToArray();
        }

        /// <summary>
        /// Usuwa kategorie razem z podkategoriami i odpina je od towarów
        /// </summary>
        private void UsunKategorie(List<int> id)
        {
            var usuwane = new HashSet<int>(id);
            int liczba;
            do
            {
                liczba = usuwane.Count;
                foreach (var k in kategorie.Where(k => usuwane.Contains(Id(k, "parent_id"))))
                    usuwane.Add(Id(k, "category_id"));
            }
            while (usuwane.Count > liczba);
            kategorie.RemoveAll(k => usuwane.Contains(Id(k, "category_id")));
            foreach (var lista in kategorieProduktow.Values)
                lista.RemoveAll(usuwane.Contains);
        }

        private int UtworzTowar(Dictionary<string, object> towar)
        {
            var bledy = new List<string>();
            if (string.IsNullOrEmpty(NazwaPolska(towar)))
                bledy.Add("Nazwa towaru nie może być pusta");
            if (!towar.ContainsKey("code") || string.IsNullOrEmpty(towar["code"] as string))
                bledy.Add("Kod towaru nie może być pusty");
            if (bledy.Count > 0)
                throw new BladWalidacji(bledy.ToArray());
            string teraz = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            foreach (var domyslne in new Dictionary<string, object> { { "group_id", 0 }, { "other_price", 0 }, { "pkwiu", "" }, { "add_date", teraz }, { "edit_date", teraz } })
                if (!towar.ContainsKey(domyslne.Key))
                    towar.Add(domyslne.Key, domyslne.Value);
            return Dodaj(produkty, towar, "product_id");
        }

        private Dictionary<string, object> Towar(object id)
        {
            var towar = produkty.FirstOrDefault(p => Id(p, "product_id") == Convert.ToInt32(id));
            if (towar == null)
                throw new BladWalidacji("Nie ma towaru o ID " + id);
            return towar;
        }

        /// <summary>
        /// Towar ze zdjęciami
        /// </summary>
        private Dictionary<string, object> PelnyTowar(Dictionary<string, object> towar)
        {
            return new Dictionary<string, object>(towar) { { "images", ZdjeciaTowaru(Id(towar, "product_id")) } };
        }

        private List<int> KategorieTowaru(int idTowaru)
        {
            if (!kategorieProduktow.ContainsKey(idTowaru))
                kategorieProduktow.Add(idTowaru, new List<int>());
            return kategorieProduktow[idTowaru];
        }

        private int PrzypiszKategorie(int idTowaru, List<int> id)
        {
            foreach (int i in id)
                if (!kategorie.Any(k => Id(k, "category_id") == i))
                    throw new BladWalidacji("Nie ma kategorii o ID " + i);
            var lista = KategorieTowaru(idTowaru);
            lista.AddRange(id.Where(i => !lista.Contains(i)).Distinct());
            return 1;
        }

        private object[] ZdjeciaTowaru(int idTowaru)
        {
            return zdjecia.Where(z => Id(z, "product_id") == idTowaru).ToArray();
        }

        /// <summary>
        /// Dodaje zdjęcie albo zmienia zdjęcie o podanym gfx_id; zdjęcie z sieci ma url, przesłane ma rozmiar treści
        /// </summary>
        private int ZapiszZdjecie(int idTowaru, Dictionary<string, object> dane)
        {
            Dictionary<string, object> zdjecie;
            if (dane.ContainsKey("gfx_id"))
            {
                zdjecie = zdjecia.FirstOrDefault(z => Id(z, "product_id") == idTowaru && Id(z, "gfx_id") == Id(dane, "gfx_id"));
                if (zdjecie == null)
                    throw new BladWalidacji(string.Format("Towar o ID {0} nie ma zdjęcia o ID {1}", idTowaru, dane["gfx_id"]));
            }
            else
            {
                int liczba = ZdjeciaTowaru(idTowaru).Length;
                zdjecie = new Dictionary<string, object> { { "product_id", idTowaru }, { "main", liczba == 0 ? 1 : 0 }, { "order", liczba + 1 } };
            }
            zdjecie["name"] = dane["name"];
            zdjecie["unic_name"] = dane["file"];
            zdjecie.Remove("url");
            zdjecie.Remove("size");
            if (dane.ContainsKey("url"))
                zdjecie["url"] = dane["url"];
            else
                try
                {
                    // Only the length of the decoded base64 content is recorded, as size, and the
                    // picture itself is not stored anywhere. A real shop keeps the uploaded image
                    // file.
                    zdjecie["size"] = Convert.FromBase64String((string)dane["content"]).Length;
                }
                catch (FormatException)
                {
                    throw new BladWalidacji("Treść zdjęcia nie jest poprawnym base64");
                }
            return zdjecie.ContainsKey("gfx_id") ? Id(zdjecie, "gfx_id") : Dodaj(zdjecia, zdjecie, "gfx_id");
        }

        /// <summary>
        /// Nadaje obiektowi kolejny identyfikator i dodaje go do listy
        /// </summary>
        private int Dodaj(List<Dictionary<string, object>> lista, Dictionary<string, object> obiekt, string kluczID)
        {
            int id;
            ostatnieID.TryGetValue(kluczID, out id);
            ostatnieID[kluczID] = ++id;
            obiekt[kluczID] = id;
            lista.Add(obiekt);
            return id;
        }

        /// <summary>
        /// Wpisuje zmiany do obiektu, zagnieżdżone słowniki scalając
        /// </summary>
        private static void Scal(Dictionary<string, object> cel, Dictionary<string, object> zmiany)
        {
            foreach (var zmiana in zmiany)
            {
                if (cel.ContainsKey(zmiana.Key) && cel[zmiana.Key] is Dictionary<string, object> && zmiana.Value is Dictionary<string, object>)
                    Scal((Dictionary<string, object>)cel[zmiana.Key], (Dictionary<string, object>)zmiana.Value);
                else
                    cel[zmiana.Key] = zmiana.Value;
            }
        }

        private static string NazwaPolska(Dictionary<string, object> obiekt)
        {
            object tlumaczenia, polski, nazwa;
            if (obiekt.TryGetValue("translations", out tlumaczenia) && Slownik(tlumaczenia).TryGetValue("pl_PL", out polski)
                && Slownik(polski).TryGetValue("name", out nazwa))
                return nazwa as string;
            return null;
        }

        private static Dictionary<string, object> Slownik(object obiekt)
        {
            return (Dictionary<string, object>)obiekt;
        }

        private static List<int> Liczby(object lista)
        {
            return ((object[])lista).Select(Convert.ToInt32).ToList();
        }

        private static int Id(Dictionary<string, object> obiekt, string klucz)
        {
            return Convert.ToInt32(obiekt[klucz]);
        }

        private static Dictionary<string, object> Blad(string komunikat, int kod)
        {
            return new Dictionary<string, object> { { "error", komunikat }, { "code", kod } };
        }

        /// <summary>
        /// Błąd walidacji: metoda zwraca -1, a komunikaty podaje internals.validation.errors
        /// </summary>
        private class BladWalidacji : Exception
        {
            public string[] Komunikaty { get; private set; }

            public BladWalidacji(params string[] komunikaty) : base(string.Join("; ", komunikaty))
            {
                Komunikaty = komunikaty;
            }
        }
    }

    /// <summary>
    /// Uruchomienie: mono ShoperSerwer.exe http://127.0.0.1:8080/ sklep.json
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Użycie: mono ShoperSerwer.exe <prefiks, np. http://127.0.0.1:8080/> <plik danych, np. sklep.json>");
                return 1;
            }
            new SerwerSklepu(args[0], args[1]);
            Console.WriteLine("Sklep Shoper (zastępstwo) nasłuchuje pod {0}webapi/json/", args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
