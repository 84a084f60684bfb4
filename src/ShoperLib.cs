/*
 * Wraps the Shoper shop's JSON-RPC web API in static helpers that read and change categories,
 * producers, products, photos, deliveries, payments, taxes, units, attributes and new orders. Each
 * public method builds a parameter array and passes it to sendApiRequest, usually as method "call"
 * with the session string first and the API method name second. sendApiRequest POSTs the request
 * to the configured shop address and returns the reply, deserialized into loosely typed objects:
 * Dictionary<string, object>, object[], int or string. login must run first, because its returned
 * session string is the first argument of every later call. Replies are checked by type: an
 * "error" dictionary is logged directly, and an int -1 makes getError fetch the session's
 * validation messages and log them under a context message. Bulk operations send IDs in batches
 * and report progress through the Log status methods, while the static ostatniBlad field keeps the
 * last network error across retries.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Web.Script.Serialization;
using System.Net;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using System.Web;
using SynchronizatorECommerce2Ksiegowy;

namespace ShoperSklep
{
    /// <summary>
    /// Biblioteka wykorzystująca JSON-RPC API z systemu Shoper
    /// </summary>
    public static class ShoperLib
    {
        #region Tools

        /// <summary>
        /// Holds the last WebException caught by sendApiRequest. It is static, so every caller of
        /// the class shares it, and it supplies the message once all retries have failed.
        /// </summary>
        private static Exception ostatniBlad;
        /// <summary>
        /// Turns a reply body into plain .NET objects with JavaScriptSerializer.DeserializeObject.
        /// JSON objects become Dictionary&lt;string, object&gt;, arrays become object[], and small
        /// whole numbers become int, which is what the `is int` and `is object[]` checks throughout
        /// the class rely on.
        /// </summary>
        public static object FromJson(string input)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            // Raises the serializer's length limit tenfold from its default, so large replies such
            // as full product lists can still be parsed instead of throwing.
            json.MaxJsonLength = json.MaxJsonLength * 10;
            return json.DeserializeObject(input);
        }
        /// <summary>
        /// Requests are serialized with Newtonsoft, a different library from the one that parses
        /// replies. Null values are written as JSON null, which is how "gfx_id" and an empty
        /// delivery time reach the API.
        /// </summary>
        public static string ToJson(object input)
        {
            return JsonConvert.SerializeObject(input);
        }

        /// <summary>
        /// Wysyła API Request
        /// </summary>
        /// <param name="method">Nazwa metody</param>
        /// <param name="methodParams">Parametry metody</param>
        /// <returns></returns>
        public static object sendApiRequest(string method, object[] methodParams)
        {
            // Allows up to 10 attempts. Only a WebException uses up an attempt and triggers a
            // retry; any other exception, such as a serialization failure, leaves the method at
            // once.
            int licznikProb = 10;

            bool wyslano = false;
            // The loop ends either through the return after a successful read or when all 10
            // attempts are used up. Retries follow one another at once, with no delay between
            // them.
            while (!wyslano && licznikProb > 0)
            {
                try
                {
                    licznikProb--;


                    // The endpoint is the configured shop address with "webapi/json/" appended, so
                    // AdresSklepu must already end with a slash for the path to join correctly.
                    WebRequest req = WebRequest.Create(string.Format("{0}webapi/json/", Konfiguracja.AdresSklepu));

                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    // Multiplies the request's default timeout by ten. With the usual 100-second
                    // default, a single attempt may wait about 1000 seconds before it fails.
                    req.Timeout = req.Timeout * 10;
                    // Opening the request stream connects to the server, so connection failures
                    // show up here as a WebException and count as one attempt.
                    Stream outputStream = req.GetRequestStream();


                    // The envelope has exactly two keys: "method" (for example "login" or "call")
                    // and "params", the positional argument array.
                    Dictionary<string, object> requestData = new Dictionary<string, object>();
                    requestData.Add("method", method);
                    requestData.Add("params", methodParams);

                    string json = ShoperLib.ToJson(requestData);

                    UTF8Encoding encoding = new UTF8Encoding();
                    // The JSON is sent as the value of a single form field named json, which
                    // matches the urlencoded content type set above. The text is UTF-8 encoded.
                    byte[] bytes = encoding.GetBytes("json=" + json);
                    outputStream.Write(bytes, 0, bytes.Length);
                    outputStream.Close();
                    // GetResponse throws WebException for HTTP error statuses and timeouts, so
                    // those replies are retried as well.
                    WebResponse resp = req.GetResponse();
                    Stream inputStream = resp.GetResponseStream();
                    StreamReader sr = new StreamReader(inputStream);

                    string jsonCtn = sr.ReadToEnd();
                    // The reply type depends on the API method. Callers must check it, because
                    // there is no uniform success or error shape.
                    object reqResult = ShoperLib.FromJson(jsonCtn);
                    wyslano = true;
                    return reqResult;
                }
                catch (WebException ex)
                {
                    // Stores the failure and loops again. On the last attempt the counter has
                    // already reached zero, so the loop exits and falls through to the throw
                    // below.
                    ostatniBlad = ex;
                }
            }
            // After ten failed attempts a general Exception is thrown with the last message. Its
            // inner exception is the WebException's own inner exception, not the WebException
            // itself.
            throw new Exception("Wystąpił błąd z łącznością ze sklepem: " + ostatniBlad.Message, ostatniBlad.InnerException);
        }

        /// <summary>
        /// Logowanie do sklepu
        /// </summary>
        /// <param name="login">Login</param>
        /// <param name="password">Hasło</param>
        /// <returns>Numer sesji lub błąd</returns>
        public static string login(string login, string password)
        {
            // Stays null unless the API answers with a plain string, so callers must treat null as
            // a failed login.
            string session = null;

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { login, password };
            // Login uses the top-level method "login" rather than "call", and its only arguments
            // are the credentials.
            object odpowiedz = sendApiRequest("login", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is Dictionary<string, object>)
            {
                Dictionary<string, object> wynik = (Dictionary<string, object>)odpowiedz;

                // An error dictionary is logged with its "error" and "code" values, and the method
                // still returns null.
                if (wynik.ContainsKey("error"))
                {
                    Log.Error(string.Format("Wystąpił błąd: {0}, kod: {1}", wynik["error"], wynik["code"]));
                }
            }
            else if (odpowiedz is string)
            {
                // A successful login returns a bare JSON string. That string is the session
                // identifier that goes first in every "call" request.
                session = (string)odpowiedz;
            }

            return session;
        }

        /// <summary>
        /// Sprawdza błędy z walidacji
        /// </summary>
        /// <param name="session"></param>
        /// <param name="message"></param>
        public static void getError(string session,string message)
        {
            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "internals.validation.errors", null };
            // Asks the API for "internals.validation.errors" for this session with a null
            // argument. The other methods call this after a request has returned -1, to find out
            // why it failed.
            object odpowiedz = sendApiRequest("call", wywolanie);


            if (odpowiedz is Dictionary<string, object>)
            {
                Dictionary<string, object> wynik = (Dictionary<string, object>)odpowiedz;

                if (wynik.ContainsKey("error")) //Błąd wywołania
                {
                    Log.Error(string.Format("Wystąpił błąd: {0}, kod: {1}", wynik["error"], wynik["code"]));
                }
            }
            else if (odpowiedz is Array)
            {
                // Each validation message is logged separately as "<context message>:<item>". A
                // reply that is neither an error dictionary nor an array logs nothing.
                foreach (var item in odpowiedz as Array)
                {

                    Log.Error(message + ":" + item.ToString());
                }
            }
        }

        /// <summary>
        /// Pobiera drzewo kategorii ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Prosta lista kategorii</returns>
        public static List<Kategorie> getCategories(string session)
        {
            // Empty on failure, so an empty result cannot be told apart from a shop that has no
            // categories.
            List<Kategorie> kategorie = new List<Kategorie>();

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "category.list", new object[] { true, true, "" } };
            // Calls "category.list" with the arguments true, true and an empty string. The result
            // is the flat list, unlike the nested "category.tree" used by getCategoriesTree.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is Dictionary<string, object>)
            {
                Dictionary<string, object> wynik = (Dictionary<string, object>)odpowiedz;

                if (wynik.ContainsKey("error")) //Błąd wywołania
                {
                    Log.Error(string.Format("Wystąpił błąd: {0}, kod: {1}", wynik["error"], wynik["code"]));
                }
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                // Each array element must be a JSON object, because the foreach casts it to
                // Dictionary<string, object>. Kategorie reads the fields from that dictionary.
                foreach (Dictionary<string, object> element in dane)
                {
                    kategorie.Add(new Kategorie(element));
                }
            }


            return kategorie;
        }

        /// <summary>
        /// Dodaje producenta do sklepu
        /// </summary>
        /// <param name="session"></param>
        /// <param name="nazwaProducenta">Nazwa producenta</param>
        /// <returns>ID producenta lub -1</returns>
        public static int addProducer(string session, string nazwaProducenta)
        {


            // The producer record carries only its name.
            Dictionary<string, object> producent = new Dictionary<string, object>(1);
            producent.Add("name", nazwaProducenta);

            object[] wywolanie = { session, "producer.create", new object[] { producent } };
            // The reply is cast straight to int, so anything other than an integer (for example an
            // error dictionary) throws InvalidCastException here. A positive value is the new
            // producer ID.
            int wynikDodania = (int)sendApiRequest("call", wywolanie);

            // -1 signals failure. getError logs the reason, and the -1 is still returned to the
            // caller.
            if (wynikDodania == -1)
            {
                getError(session, string.Format("Nie udało się dodać producenta {0} z powodu błędu", nazwaProducenta));
            }

            return wynikDodania;
        }

        public static List<string> getShippingNames(string session)
        {
            // Calls "shipping.list" with true, false, false and an empty string. getShippingList
            // uses true, true, true with the same method.
            object[] wywolanie = { session, "shipping.list", new object[] { true, false, false, "" } };
            object odpowiedz = sendApiRequest("call", wywolanie);

            // The -1 path only logs and then falls through to the empty list below.
            if (odpowiedz is int && (int)odpowiedz == -1)
            {
                getError(session, "Nie udało się pobrać dostaw powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                // The list is pre-sized to the reply's length. Each element must be a dictionary
                // with a "name" key.
                List<string> nazwy = new List<string>((odpowiedz as object[]).Length);
                foreach (Dictionary<string, object> item in (object[])odpowiedz)
                {
                    nazwy.Add(item["name"].ToString());
                }
                return nazwy;
            }

            // Returned for -1 and for any reply shape other than an array.
            return new List<string>(0);
        }

        /// <summary>
        /// Dodaje kategorie do produktu
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static int attachCategories(string session, List<int> listaKategorii, int idtowaru)
        {
            // Arguments are the product ID and the category IDs. Newtonsoft serializes the
            // List<int> as a JSON array.
            object[] wywolanie = { session, "product.categories.attach", new object[] {idtowaru, listaKategorii } };
            object wynikDodania = sendApiRequest("call", wywolanie);
            // Both -1 and 0 count as failure and are logged through getError. The same value is
            // then returned to the caller, since the method does not return early here.
            if (wynikDodania is int && ((int)wynikDodania == -1 || (int)wynikDodania == 0))
            {
                getError(session, string.Format("Nie udało się dodać listy kategorii ({0}) dla towaru o ID {1} z powodu błędu", ShoperHelper.StringZListy(listaKategorii), idtowaru));
            }
            else if (wynikDodania == null)
                return -1;
            // A reply that is neither null nor an int throws InvalidCastException at this cast.
            return (int)wynikDodania;
        }


        /// <summary>
        /// Dodaje produkt
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static int addProduct(string session, Towar towarparam, int idProducenta, int idStawkiVAT, int kategoria, int jednostka, int? czasDostawy)
        {
            // Builds the nested product payload: top level {translations: {pl_PL: {...}}, stock:
            // {...}, producer_id, unit_id, tax_id, ean, category_id, code}. The capacity of 100
            // only preallocates space.
            Dictionary<string, object> produkt = new Dictionary<string, object>(100);
            Dictionary<string, object> tłumaczenia = new Dictionary<string, object>(100);
            Dictionary<string, object> polski = new Dictionary<string, object>(100);
            Dictionary<string, object> stock = new Dictionary<string, object>(100);


            // Strips double quotes, backslashes and forward slashes from the name. For example,
            // Kabel 1/2" becomes "Kabel 12".
            polski.Add("name", towarparam.NazwaTowaru.Replace("\"", "").Replace("\\", "").Replace("/", ""));
            // The short description is the value of the first extra description, with the same
            // characters stripped, or an empty string when there are no extra descriptions.
            polski.Add("short_description", (towarparam.DodatkoweOpisy.Count > 0 ? towarparam.DodatkoweOpisy.First().Value.Replace("\"", "").Replace("\\", "").Replace("/", "") : ""));
            // When ŁączOpisyNaSklepie is on and an extra description exists, the description is
            // that text with each " turned into '' and followed by two <br/> tags, then the main
            // description with &nbsp; replaced by spaces. For example, Rozmiar 5" with A&nbsp;B
            // gives "Rozmiar 5''<br/><br/>A B".
            polski.Add("description", (Konfiguracja.ŁączOpisyNaSklepie && towarparam.DodatkoweOpisy.Count > 0 ? (towarparam.DodatkoweOpisy.First().Value).Replace("\"", "''") + "<br/><br/>" : "") + towarparam.Opis.Replace("&nbsp;", " "));
            // New products are created with active = 1. The SEO, order and main-page fields are
            // sent as empty strings or zeros.
            polski.Add("active", 1);
            polski.Add("seo_title", towarparam.NazwaTowaru.Replace("\"", "").Replace("\\", "").Replace("/", ""));
            polski.Add("seo_description", "");
            polski.Add("seo_keywords", "");
            polski.Add("order", 0);
            polski.Add("main_page", 0);
            polski.Add("main_page_order", 0);
            // Only the pl_PL translation is filled.
            tłumaczenia.Add("pl_PL", polski);
            produkt.Add("translations", tłumaczenia);

            // Price is the gross price. delivery_id stays null when no delivery time is given, and
            // it is serialized as JSON null.
            stock.Add("price", towarparam.CenaBrutto);
            stock.Add("delivery_id", czasDostawy);
            stock.Add("stock", towarparam.StanDostepnyTowaru);
            stock.Add("warn_level", 0);
             // A mass of exactly 0 is replaced by the configured default weight. A null or
             // non-zero mass is sent unchanged, so null goes out as JSON null.
             stock.Add("weight", (towarparam.Masa == 0 && towarparam.Masa !=null) ? Konfiguracja.DomyślnaWaga:towarparam.Masa);

            // gfx_id is sent explicitly as null, so the product starts without a main image set by
            // this payload.
            stock.Add("gfx_id", null);

            produkt.Add("stock", stock);
            produkt.Add("producer_id", idProducenta);
            produkt.Add("unit_id", jednostka);
            produkt.Add("tax_id", idStawkiVAT);

            // The EAN is sent only when the primary barcode is exactly 13 characters long. An
            // 8-character code, for example, is sent as an empty string.
            produkt.Add("ean",towarparam.PodstawowyKodKreskowy.Length==13? towarparam.PodstawowyKodKreskowy:"");
            produkt.Add("category_id", kategoria);
           // The shop's "code" field carries the local Symbol. getProductsFromArray filters on
           // this field, and updateProducts matches on it when a good has no local ID.
           produkt.Add("code", towarparam.Symbol);
            object[] wywolanie = { session, "product.create", new object[] { produkt } };
            // The reply must be an int, otherwise the cast throws. The value is the new product ID
            // or -1.
            int wynikDodania = (int)sendApiRequest("call", wywolanie);

            // -1 makes getError log the validation reason under the product's Symbol.
            if (wynikDodania == -1)
            {
                getError(session, string.Format("Nie udało się dodać towaru o symbolu {0} z powodu błędu", towarparam.Symbol));
            }

            return wynikDodania;
        }
        /// <summary>
        /// Deactivates a shop product by saving only translations.pl_PL.active = 0 through
        /// "product.save" for its product_id, with true as the third argument as in saveProduct.
        /// The reply must be an int; -1 is logged through getError with the product code, and the
        /// value is returned either way.
        /// </summary>
        public static int unactiveProduct(string session, ShoperTowar produkt)
        {
            Dictionary<string, object> prod = new Dictionary<string, object>(100);
            Dictionary<string, object> tłumaczenia = new Dictionary<string, object>(100);
            Dictionary<string, object> polski = new Dictionary<string, object>(100);
            polski.Add("active", 0);
            tłumaczenia.Add("pl_PL", polski);
            prod.Add("translations", tłumaczenia);
            object[] wywolanie = { session, "product.save", new object[] { produkt.product_id, prod, true } };
            int wynikOperacji = (int)sendApiRequest("call", wywolanie);
            if (wynikOperacji == -1)
            {
                getError(session, string.Format("Nie udało się zaktualizować towaru o symbolu {0} z powodu błędu", produkt.code));
            }

            return wynikOperacji;
        }
        /// <summary>
        /// Aktualizuje produkt
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static int saveProduct(string session, Towar towarparam, int IDtowaru, int idProducenta, int idStawkiVAT, int kategoria, int jednostka, int? czasDostawy)
        {
            // Builds the same nested payload as addProduct, but it is saved onto the existing
            // product IDtowaru. The keys active, main_page and main_page_order are not sent here.
            Dictionary<string, object> produkt = new Dictionary<string, object>(100);
            Dictionary<string, object> tłumaczenia = new Dictionary<string, object>(100);
            Dictionary<string, object> polski = new Dictionary<string, object>(100);
            Dictionary<string, object> stock = new Dictionary<string, object>(100);


            polski.Add("name", towarparam.NazwaTowaru.Replace("\"", "").Replace("\\", "").Replace("/", ""));
            polski.Add("short_description", (towarparam.DodatkoweOpisy.Count > 0 ? towarparam.DodatkoweOpisy.First().Value.Replace("\"", "").Replace("\\", "").Replace("/", "") : ""));
            // Here the first extra description is inserted with its quotes as they are, whereas
            // addProduct replaces " with ''.
            polski.Add("description", (Konfiguracja.ŁączOpisyNaSklepie && towarparam.DodatkoweOpisy.Count > 0 ? (towarparam.DodatkoweOpisy.First().Value) + "<br/><br/>" : "") + towarparam.Opis.Replace("&nbsp;", " "));

            polski.Add("seo_title", towarparam.NazwaTowaru.Replace("\"", "").Replace("\\", "").Replace("/", ""));
            polski.Add("seo_description", "");
            polski.Add("seo_keywords", "");
            polski.Add("order", 0);
            tłumaczenia.Add("pl_PL", polski);
            produkt.Add("translations", tłumaczenia);
            // When only stock levels are synchronised, the price key is left out of the stock
            // section, so the request carries no price.
            if (!Konfiguracja.SynchronizujTylkoStany)
                stock.Add("price", towarparam.CenaBrutto);

            // The stock level and warn_level are always sent.
            stock.Add("stock", towarparam.StanDostepnyTowaru);
            stock.Add("warn_level", 0);
             // Uses the same weight rule as addProduct: 0 becomes DomyślnaWaga, while null and
             // other values pass through unchanged.
             stock.Add("weight", (towarparam.Masa == 0 && towarparam.Masa != null) ? Konfiguracja.DomyślnaWaga : towarparam.Masa);

            stock.Add("gfx_id", null);
            // delivery_id is null when no delivery time is given.
            stock.Add("delivery_id", czasDostawy);
            produkt.Add("stock", stock);
            produkt.Add("producer_id", idProducenta);
            produkt.Add("unit_id", jednostka);
            produkt.Add("tax_id", idStawkiVAT);
            produkt.Add("ean", towarparam.PodstawowyKodKreskowy.Length == 13 ? towarparam.PodstawowyKodKreskowy : "");
            produkt.Add("category_id", kategoria);
            produkt.Add("code", towarparam.Symbol);
            // "product.save" takes the shop product ID, the payload and a true flag, in that
            // order.
            object[] wywolanie = { session, "product.save", new object[] { IDtowaru, produkt, true } };
            // The reply must be an int. -1 signals failure and is passed back to the caller after
            // logging.
            int wynikOperacji = (int)sendApiRequest("call", wywolanie);

            if (wynikOperacji == -1)
            {
                getError(session, string.Format("Nie udało się zaktualizować towaru o symbolu {0} z powodu błędu", towarparam.Symbol));
            }

            return wynikOperacji;
        }

        /// <summary>
        /// Pobiera drzewo kategorii ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista kategorii</returns>
        public static List<KategorieDrzewo> getCategoriesTree(string session, ref List<Kategorie> listaKategorii)
        {
            // Holds one KategorieDrzewo per top-level element of the reply.
            List<KategorieDrzewo> kategorie = new List<KategorieDrzewo>();

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "category.tree", new object[0] };
            // "category.tree" takes no arguments, so an empty object[] is sent as the parameter
            // list.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                // On -1 the failure is logged and the empty list is returned.
                getError(session, "Nie udało się dodać pobrać drzewa kategorii z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    // The caller's flat category list is handed by reference to each node's
                    // constructor, so every node receives the same list.
                    kategorie.Add(new KategorieDrzewo(element, ref listaKategorii));
                }
            }

            return kategorie;
        }

        /// <summary>
        /// Pobiera słownik dostaw {nazwa|id}
        /// </summary>
        /// <param name="session">Sesja</param>
        /// <returns>Słownik jw.</returns>
        public static Dictionary<string, string> getDeliveryList(string session)
        {
            // Maps the Polish delivery name to the delivery ID, both stored as strings. The large
            // capacity only preallocates space.
            Dictionary<string, string> deliveries = new Dictionary<string, string>(100000);

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "delivery.list", new object[] { true, true } };
            // Calls "delivery.list" with the arguments true, true.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać dostaw powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    // The name is read from translations.pl_PL.name. An element that lacks this
                    // nesting makes the lookups throw.
                    Dictionary<string, object> temp = element["translations"] as Dictionary<string, object>;
                    temp = temp["pl_PL"] as Dictionary<string, object>;
                    // Two deliveries with the same Polish name make Add throw ArgumentException,
                    // because names are the keys.
                    deliveries.Add(temp["name"].ToString(), element["delivery_id"].ToString());
                }
            }

            return deliveries;
        }


        /// <summary>
        /// Usuwa wszystki kategorie
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns></returns>
        public static bool deleteAllCategories(string session)
        {
            // Reads the flat category list and sends all of its IDs in one "category.list.delete"
            // call. A shop with no categories sends an empty list.
            return deleteCategory(session, getCategories(session).Select(a => a.category_id).ToList());
        }

        /// <summary>
        /// Usuwa dane kategorie
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <param name="kategorie">Identyfikatory kategorii</param>
        /// <returns></returns>
        public static bool deleteCategory(string session, List<int> kategorie)
        {
            // The true flag is passed along with the ID list.
            object[] wywolanie = { session, "category.list.delete", new object[] { kategorie, true } };
            object odpowiedz = sendApiRequest("call", wywolanie);
            // Success means exactly the int 1. Other replies return false and are not logged.
            return odpowiedz is int && (int)odpowiedz == 1;
        }

        /// <summary>
        /// Pobiera kategorie, do których należy towar
        /// </summary>
        /// <param name="session"></param>
        /// <param name="idtowaru"></param>
        /// <returns></returns>
        public static object productCategory(string session, int idtowaru)
        {
            // Wraps the single product ID in a list. The raw reply is returned without any type
            // check, so callers must interpret it.
            object[] wywolanie = { session, "product.categories.list", new object[] { new List<int>() { idtowaru } } };
            object odpowiedz = sendApiRequest("call", wywolanie);


            return odpowiedz;
        }
        /// <summary>
        /// Usuwa produkt z kategorii
        /// </summary>
        /// <param name="session"></param>
        /// <param name="kategorie"></param>
        /// <param name="idtowaru"></param>
        /// <returns></returns>
        public static object detachCategory(string session, List<int> kategorie, int idtowaru)
        {
            // Arguments are the product ID, the categories to remove and a true flag. The raw
            // reply is returned unchecked.
            object[] wywolanie = { session, "product.categories.detach", new object[] { idtowaru, kategorie, true } };
            object odpowiedz = sendApiRequest("call", wywolanie);

            return odpowiedz;
        }

        /// <summary>
        /// Dodaje kategorie
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static int addCategory(
            string session,
            string nazwaKategorii,
            string opis,
            int aktywna,

            string tytuł,
            string opisMeta,
            string słowaKluczowe,
            int idRodzica, int order)
        {
            // The category payload has pl_PL translations plus order and parent_id at the level
            // above translations.
            Dictionary<string, object> parametr = new Dictionary<string, object>();
            Dictionary<string, object> tłumaczenia = new Dictionary<string, object>();
            Dictionary<string, object> polski = new Dictionary<string, object>();
            polski.Add("name", nazwaKategorii);
            polski.Add("description", opis);
            polski.Add("active", aktywna);
            polski.Add("seo_title", tytuł);
            polski.Add("seo_description", opisMeta);
            polski.Add("seo_keywords", słowaKluczowe);
            tłumaczenia.Add("pl_PL", polski);
            parametr.Add("translations", tłumaczenia);
            parametr.Add("order", order);
            parametr.Add("parent_id", idRodzica);
            Dictionary<string, object> category = new Dictionary<string, object>(1);
            category.Add("params", parametr);

            // Unlike the other calls, the third element here is a dictionary {"params": {...}},
            // not an object[] of arguments.
            object[] wywolanie = { session, "category.create", category };
            // The reply must be an int: the new category ID, or -1 after which getError logs the
            // reason.
            int wynikDodania = (int)sendApiRequest("call", wywolanie);

            if (wynikDodania == -1)
            {
                getError(session, string.Format("Nie udało się dodać kategorii {0} z powodu błędu", nazwaKategorii));
            }

            return wynikDodania;
        }

        /// <summary>
        /// Pobiera listę identyfikatorów towarów ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista identyfikatorów</returns>
        public static List<int> getProductsIds(string session)
        {
            List<int> productIds = new List<int>();

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "product.list", new object[] { false, false, false, false, false, null } };
            // Calls "product.list" with five false flags and a null ID filter, which here yields
            // an array of bare product IDs.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać listy identyfikatorów towarów z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                foreach (object element in (object[])odpowiedz)
                    productIds.Add((int)element);
            }
            // The count is logged even when the request failed, in which case it is 0.
            Log.Tip(string.Format("Pobrano {0} identyfikatorów towarów", productIds.Count));
            return productIds;
        }

        /// <summary>
        /// Zwraca listę towarów ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista towarów ze sklepu</returns>
        public static List<ShoperTowar> getProducts(string session)
        {

            Log.Tip("Pobieranie listy towarów ze sklepu");
            // Holds all fetched products. The capacity only preallocates space.
            List<ShoperTowar> productsList = new List<ShoperTowar>(10000000);
            //pobierz ID towarów
            List<int> productIds = getProductsIds(session);
            // Resets the progress display and sets its maximum to the number of IDs before the
            // batched fetch starts.
            Log.StatusReset();

            Log.StatusMax(productIds.Count);
            int licznik = 0;
            List<int> numery = new List<int>(10000000);
            foreach (int i in productIds)
            {
                numery.Add(i);
                // Flushes when licznik is above 0 and divisible by 10, or when this is the last
                // ID. The first batch therefore holds 11 IDs (indices 0–10) and later ones 10
                // (11–20 and so on). With 25 IDs the batches are 11, 10 and 4, and a single ID is
                // fetched alone because index 0 is also the last.
                if (licznik > 0 && licznik % 10 == 0 || licznik == productIds.Count - 1)
                {
                    productsList.AddRange(getProductsFromArray(session, numery));
                    // Starts a fresh batch after each flush, so no ID is requested twice.
                    numery = new List<int>(1000);
                }
                licznik++;
                // Progress advances once per ID, whether or not a batch was sent.
                Log.StatusPerformStep(licznik);
            }

            return productsList;
        }


        /// <summary>
        /// Pobiera dane produktów o danych ID
        /// </summary>
        /// <param name="session"></param>
        /// <param name="numeryID"></param>
        /// <returns></returns>
        public static List<ShoperTowar> getProductsFromArray(string session, List<int> numeryID)
        {
            List<ShoperTowar> productsList = new List<ShoperTowar>(10000);
            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "product.list", new object[] { true, true, true, true, true, numeryID.ToArray() } };
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                // On -1 the whole batch is logged with its IDs and no products are returned for
                // it.
                getError(session, string.Format("Nie udało się pobrać listy towarów o identyfikatorach ({0}) z powodu błędu", ShoperHelper.StringZListy(numeryID)));

            }
            else if (odpowiedz is object[])
            {
                foreach (object element in (object[])odpowiedz)
                {
                    Dictionary<string, object> towar = element as Dictionary<string, object>;
                    // Records with one key or fewer, and records with an empty "code", are
                    // dropped, so shop products without a code never reach ShoperTowar.
                    if (towar.Count > 1)
                        if (!string.IsNullOrEmpty(towar["code"].ToString()))
                            productsList.Add(new ShoperTowar(towar));
                }
            }

            return productsList;
        }

        /// <summary>
        /// Zwraca towar o ID ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <param name="idTowaru">Identyfikator towaru</param>
        /// <returns>Dane o towarze lub null</returns>
        public static ShoperTowar getProductByID(string session, int idTowaru)
        {


            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "product.info", new object[] { idTowaru, true, true, true, true } };
            // Calls "product.info" for one ID with four true flags.
            object odpowiedz = sendApiRequest("call", wywolanie);
            if (odpowiedz is Dictionary<string, object>)
            {
                Dictionary<string, object> wynik = (Dictionary<string, object>)odpowiedz;

                // An error dictionary is logged and null is returned.
                if (wynik.ContainsKey("error")) //Błąd wywołania
                {
                    Log.Error(string.Format("Wystąpił błąd: {0}, kod: {1}", wynik["error"], wynik["code"]));
                    return null;
                }
            }


            // Any reply that is not a dictionary, such as an int -1, also ends in null.
            Dictionary<string, object> dane = odpowiedz as Dictionary<string, object>;
            if (dane == null)
                return null;

            return new ShoperTowar(dane);
        }

        /// <summary>
        /// Pobranie informacji o danym zdjęciu
        /// </summary>
        /// <param name="session"></param>
        /// <param name="idTowaru"></param>
        /// <returns></returns>
        public static Dictionary<string, int> getProductPhoto(string session, int idTowaru)
        {
            // Maps a normalised image name to its gfx_id. The capacity only preallocates space.
            Dictionary<string, int> zdjecia = new Dictionary<string, int>(100000);

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "product.images", new object[] { idTowaru } };
            // Calls "product.images" with the product ID as the only argument.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, string.Format("Nie udało się pobrać zdjęcia dla towaru o ID {0} z powodu błędu", idTowaru));
            }
            else if (odpowiedz is object[])
            {
                foreach (object element in (object[])odpowiedz)
                {
                    Dictionary<string, object> zdjecie = element as Dictionary<string, object>;
                    // Names are normalised by turning underscores into spaces and lowercasing, so
                    // "Front_View.JPG" becomes "front view.jpg".
                    string nazwa = zdjecie["name"].ToString().Replace("_", " ").ToLower();
                    // Only the first image with a given normalised name is kept; later images with
                    // the same name are skipped without logging.
                    if (!string.IsNullOrEmpty(nazwa) && !zdjecia.ContainsKey(nazwa))
                    {
                        zdjecia.Add(nazwa, Convert.ToInt32(zdjecie["gfx_id"].ToString()));

                    }
                    else if (string.IsNullOrEmpty(nazwa))
                    {

                        // An image with an empty name is keyed by its own gfx_id text. For
                        // example, gfx_id 57 gives the entry "57" → 57.
                        zdjecia.Add(zdjecie["gfx_id"].ToString(), Convert.ToInt32(zdjecie["gfx_id"].ToString()));

                    }
                }
            }

            return zdjecia;
        }

        /// <summary>
        /// funkcja zwraca wartość zakodowaną pod postacią URL
        /// </summary>
        /// <param name="url">zmienna</param>
        /// <returns></returns>
        private static string zakodujURL(string url,string host)
        {
            // HttpUtility.UrlEncode turns spaces into '+' but leaves parentheses as they are, so
            // those are encoded here. With an empty host, "foto (1).jpg" becomes
            // "foto+%281%29.jpg". The host is prepended without any encoding.
            string ustaw = HttpUtility.UrlEncode(url).Replace("(", "%28").Replace(")", "%29") ;

            return host+ustaw;

                
        }

        /// <summary>
        /// Zapisuje/Tworzy zdjęcie
        /// </summary>
        /// <param name="session"></param>
        /// <param name="idTowaru"></param>
        /// <param name="nazwaPliku"></param>
        /// <param name="ścieżkaDoPliku"></param>
        /// <param name="idZdjecia"></param>
        /// <returns></returns>
        public static int saveProductPhoto(string session,
            int idTowaru,
            string nazwaPliku,
            string ścieżkaDoPliku,
            int? idZdjecia)
        {

            // The image payload has file, then either url or content, an optional gfx_id, and
            // name.
            Dictionary<string, object> zdjecie = new Dictionary<string, object>(5);
            string plik = "";
            bool adresWWW = ścieżkaDoPliku.StartsWith("http://") || ścieżkaDoPliku.StartsWith("https://");

            // The directory part is the path with every occurrence of the file name removed. For
            // example, path "X/img/a b.jpg" with name "a b.jpg" gives "X/img/". An empty name
            // gives an empty directory.
            string adresKatalogu = nazwaPliku.Length > 0 ? ścieżkaDoPliku.Replace(nazwaPliku, "") : "";
            if (adresWWW)
            {
                // Remote images use the directory plus the encoded file name as "file". The
                // example above gives "X/img/a+b.jpg".
                plik = zakodujURL(nazwaPliku, adresKatalogu);
            }
            else
                plik = new System.IO.FileInfo(ścieżkaDoPliku).Name;
            zdjecie.Add("file", plik);
            if (adresWWW)
            {
                 // Remote images pass the same encoded address as "url".
                 zdjecie.Add("url", zakodujURL(nazwaPliku, adresKatalogu));
            }
            else
            {
                // Local images send the whole file base64-encoded as "content". A missing file
                // makes File.ReadAllBytes throw here.
                zdjecie.Add("content", EncodeTo64(ścieżkaDoPliku));
            }
            
            // gfx_id is added only when a photo ID is given, which ties the save to that existing
            // image.
            if (idZdjecia != null)
                zdjecie.Add("gfx_id", idZdjecia);



            // The name is the encoded file name without a host, or the "file" value when no name
            // was given.
            zdjecie.Add("name", nazwaPliku.Length>0?zakodujURL(nazwaPliku,""):plik);
            object[] wywolanie = { session, "product.image.save", new object[] { idTowaru, zdjecie, true } };
            object odpowiedz = sendApiRequest("call", wywolanie);
            // Only -1 counts as failure and returns -1. Every other reply returns 0, so the saved
            // image's ID is not passed back.
            if (odpowiedz is int && (int)odpowiedz == -1)
            {
                getError(session, string.Format("Nie udało się zapisać zdjęcia {0} dla towaru o ID {1} z powodu błędu", nazwaPliku, idTowaru));
                return -1;
            }
            else
                return 0;


        }
        /// <summary>
        /// Koduje zawartość pliku do Base64
        /// </summary>
        /// <param name="ścieżkaDoPliku"></param>
        /// <returns></returns>
        public static string EncodeTo64(string ścieżkaDoPliku)
        {
            // Reads the entire file into memory before encoding it, so very large files are held
            // in full twice, as bytes and as base64 text.
            return System.Convert.ToBase64String(System.IO.File.ReadAllBytes(ścieżkaDoPliku));
        }

        /// <summary>
        /// Kasuje zdjęcie
        /// </summary>
        /// <param name="session">Sesja</param>
        /// <param name="productid">ID towaru</param>
        /// <param name="photoid">ID zdjęcia</param>
        public static void deleteProductPhoto(string session, int productid, int photoid)
        {

            // A public entry point for the private deletePhoto, with the same arguments and result
            // handling.
            deletePhoto(session, productid, photoid);
        }



        /// <summary>
        /// Kasuje wszystkie zdjęcia
        /// </summary>
        /// <param name="session">Sesja</param>
        public static void deleteAllPhotos(string session)
        {

            // Deletes photos product by product: it lists all product IDs, then for each one reads
            // its images and removes them one request at a time.
            List<int> idTowarow = getProductsIds(session);

            Log.Tip("Usuwanie zdjęć ze sklepu...");
            Log.StatusReset();

            Log.StatusMax(idTowarow.Count);
            int licznik = 0;
            foreach (int i in idTowarow)
            {
                //zwraca wartość z pary klucz-wartość dla całego dokumentu czyli wszystkie zdjęcia
                List<int> idZdjec = getProductPhoto(session, i).Select(a => a.Value).ToList();

                // The gfx_id values come from getProductPhoto's dictionary values, including those
                // keyed by gfx_id text.
                foreach (int id in idZdjec)
                {
                    //usuwa zdjęcie
                    deletePhoto(session, i, id);
                   
                }
                licznik++;
                // Progress is reported only every 10 products. With 25 products, for example, the
                // last reported step is 20.
                if (licznik % 10 == 0)
                {
                    Log.StatusPerformStep(licznik);
                }
            }
        }


        /// <summary>
        /// Funkcja usuwa zdjęcie
        /// </summary>
        /// <param name="session"></param>
        /// <param name="id"></param>
        /// <param name="photoid"></param>
        private static void deletePhoto(string session, int id, int photoid)
        {
            // Calls "product.image.delete" with the product ID, the image ID and a true flag.
            object[] wywolanie = { session, "product.image.delete", new object[] { id, photoid, true } };
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int)
            {
                // 0 means failure and is logged through getError. 1 means success. 2 means the
                // object is locked by another operator and is logged as a tip. Other values and
                // non-int replies are ignored.
                if ((int)odpowiedz == 0)
                {
                    getError(session, "Nie udało się usunąć zdjęć towarów  z powodu błędu");
                }
                else if ((int)odpowiedz == 1) //sukces
                {
                  
                }
                else if ((int)odpowiedz == 2)
                {
                    Log.Tip("Obiekt jest zablokowany przez innego operatora");                    //obiekt jest zamknięty
                }
            }
        }

        /// <summary>
        /// Aktualizuje wszystkie towary w sklepie na podstawie kolekcji towarów.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="towaryXML"></param>
        /// <param name="towarySklep"></param>
        /// <returns>Nowe ID do bazy ID dla towarów, które zostały dodane</returns>
        public static Dictionary<int,int> updateProducts(string session, List<ShoperTowar> towarySklep, List<Towar> towaryXML)
        {

            // Pushes stock levels, and prices unless only stock is synchronised, for the local
            // goods onto their matching shop products.
            Log.Tip("Trwa aktualizacja towarów");
            Log.StatusReset();
            Log.StatusMax(towaryXML.Count);
            // Counts processed local goods. It drives both batch flushing and progress.
            int licznik = 0;


            Dictionary<int, int> zwracaneIDTowaruNaSklepie = null;
                // Maps the shop product_id as text to {stock: {stock, price?}, code}. This batch
                // dictionary is sent in one "product.list.save" call.
                Dictionary<string, object> produktDoAktualizacji = new Dictionary<string, object>();
                foreach (Towar towarXML in towaryXML)
                {
                    ShoperTowar towarSklepowy = null;
                // Goods with a local ID are matched through the ID mapping table (local ID plus
                // provider) to a shop product_id. Goods without one are matched by code equal to
                // Symbol.
                if (towarXML.ID > 0)
                {
                    int idTowarSklep = TabelaIdentyfikatorowHelpers.PobierzIdentyfikator((int)towarXML.ID, towarXML.Provider);
                    towarSklepowy = towarySklep.FirstOrDefault(a => a.product_id == idTowarSklep);
                }
                else
                    towarSklepowy = towarySklep.FirstOrDefault(a => a.code == towarXML.Symbol);

                // An unmatched good adds nothing to the batch but still advances the counter.
                if (towarSklepowy != null)
                    {
                    Dictionary<string, object> kolekcja = new Dictionary<string, object>();
                    Dictionary<string, object> stany = new Dictionary<string, object>();
                // The stock level is always sent, and the price only when SynchronizujTylkoStany
                // is false.
                stany.Add("stock", towarXML.StanDostepnyTowaru);

                if (Konfiguracja.SynchronizujTylkoStany == false)
                    stany.Add("price", towarXML.CenaBrutto);

                kolekcja.Add("stock", stany);
                    kolekcja.Add("code", towarXML.Symbol);

                    // Two local goods that resolve to the same shop product within one batch make
                    // Add throw ArgumentException.
                    produktDoAktualizacji.Add(towarSklepowy.product_id.ToString(), kolekcja);
                    }

                    //wysyła i updatuje towar na podstawie wcześniej przygotowanych danych
                     if ((licznik > 0 && licznik % 10 == 0) || licznik == towaryXML.Count - 1)
                     {
                        object[] wywolanie = { session, "product.list.save", new object[] { produktDoAktualizacji, true } };
                        var odpowiedz = sendApiRequest("call", wywolanie);
                        // The batch is replaced before the reply is checked, so a failed batch is
                        // logged but not sent again.
                        produktDoAktualizacji = new Dictionary<string, object>(100000);
                        if (odpowiedz is int && (int)odpowiedz == -1)
                        {
                            getError(session, "Nie udało się zaktualizować towarów  z powodu błędu");
                        }
                     }

                    // The counter is incremented before it is reported, so progress shows the
                    // number of goods done so far.
                    Log.StatusPerformStep(++licznik);
                }
           

            return zwracaneIDTowaruNaSklepie;
        }

        /// <summary>
        /// Pobiera identyfikatory producentów (nazwa):(id)
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Słownik nazwa producenta -> ID producenta</returns>
        public static Dictionary<string, int> getProducersIds(string session)
        {
            // Maps the lowercased producer name to its ID.
            Dictionary<string, int> producenci = new Dictionary<string, int>();

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "producer.list", new object[] { true, "" } };
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać listy producentów z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    try
                    {
                        // The empty catch swallows both duplicate keys and ID conversion errors.
                        // Producers "ACME" and "Acme", for example, keep only the first, and a
                        // producer with an unconvertible ID is dropped.
                        producenci.Add(element["name"].ToString().ToLower(), Convert.ToInt32(element["producer_id"]));
                      }
                    catch
                    {

                    }
                }
            }

            return producenci;
        }
        /// <summary>
        /// Zwraca same identyfikatory producentów, bez nazw
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static List<int> getProducersIdsOnlyID(string session)
        {
            // Holds the producer IDs alone, without names.
            List<int> producenci = new List<int>();

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "producer.list", new object[] { true, "" } };
            // Uses the same "producer.list" call as getProducersIds.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać listy producentów z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    try
                    {
                        // IDs that Convert.ToInt32 cannot convert are skipped silently.
                        producenci.Add(Convert.ToInt32(element["producer_id"]));
                    }
                    catch
                    {

                    }
                }
            }
           

            return producenci;
        }

        /// <summary>
        /// Usuwa producentów ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Kod informujący o błędzie lub sukcesie operacji</returns>
        public static int deleteProducers(string session)
        {

            // Collects every producer ID and sends them all in one "producer.list.delete" request.
            List<int> idProducentow = getProducersIdsOnlyID(session);
            Log.Tip(string.Format("Pobrano {0} producentów", idProducentow.Count));
            

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "producer.list.delete", new object[] { idProducentow.ToArray(), true } };
            // Arguments are the ID array and a true flag.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int)
            {
                // Result codes: 0 is a failure, 1 is success, 2 means locked by another
                // administrator and -2 means the operation ran out of time. Codes 0, 2 and -2 are
                // logged through getError, 1 as a tip.
                if ((int)odpowiedz == 0)
                    getError(session, "Nie udało się usunąć producentów z powodu błędu");
                else if ((int)odpowiedz == 1)
                    Log.Tip("Usunięto producentów");
                else if ((int)odpowiedz == 2)
                    getError(session, "Operacja się nie udała - obiekt jest zablokowany przez innego administratora");
                else if ((int)odpowiedz == -2)
                    getError(session, "Operacja się nie udała - zabrakło czasu na zrealizowanie operacji");
                // Any int reply is returned as it is, including codes not listed above.
                return (int)odpowiedz;
            }
            else
            {
                // On a reply that is not an int, the remaining producers are re-read. If any
                // remain, the method calls itself again and discards that result, and -1 is
                // returned in every case.
                List<int> pozostali = getProducersIdsOnlyID(session);
                //  kod zaimplementowany bo czasami pojawiają się producenci i są nie usuwani
                if (pozostali.Count > 0)
                    deleteProducers(session);

                return -1;
            }
        }

        /// <summary>
        /// Usuwa towary ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Kod informujący o błędzie lub sukcesie operacji</returns>
        public static int deleteProducts(string session)
        {

            // Deletes products in passes: each pass re-reads all IDs and deletes the first 200.
            // With 450 products, for example, the passes delete 200, 200 and 50, and the fourth
            // pass finds none.
            while (true)
            {
                List<int> productIds = getProductsIds(session);
                // Returns 1 once no products remain, which includes a shop that was already empty.
                if (productIds.Count==0)
                    return 1;
                //Wykonanie wywołania JSON-RPC i pobranie wyniku
                object[] wywolanie = { session, "product.list.delete", new object[] { productIds.Take(200).ToList(), true } };
                // Calls "product.list.delete" with up to 200 IDs and a true flag.
                object odpowiedz = sendApiRequest("call", wywolanie);

                //sprawdzenie odpowiedzi
                if (odpowiedz is int)
                {
                    // Uses the same code meanings as deleteProducers. The success message reports
                    // how many IDs were read before this pass, not how many were deleted.
                    if ((int)odpowiedz == 0)
                        getError(session, "Nie udało się usunąć produktów z powodu błędu");
                    else if ((int)odpowiedz == 1)
                        Log.Tip(string.Format("Usunięto produkty. Pobrano {0}.", productIds.Count));
                    else if ((int)odpowiedz == 2)
                        getError(session, "Operacja się nie udała - obiekt jest zablokowany przez innego administratora");
                    else if ((int)odpowiedz == -2)
                        getError(session, "Operacja się nie udała - zabrakło czasu na zrealizowanie operacji");

                    // Any code other than 1 stops the loop and is returned. A reply that is not an
                    // int returns -1.
                    if ((int)odpowiedz != 1)
                        return (int)odpowiedz;
                }
                else
                    return -1;
            }
        }

        /// <summary>
        /// Zwraca listę dostaw
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista dostaw ze sklepu</returns>
        public static List<ShoperSklep.Dostawy.Dostawa> getShippingList(string session)
        {
            // Holds the deliveries that could be built from the reply.
            List<ShoperSklep.Dostawy.Dostawa> listaDostawSklep = new List<ShoperSklep.Dostawy.Dostawa>();

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "shipping.list", new object[] { true, true, true, "" } };
            // Calls "shipping.list" with three true flags and an empty string.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać listy dostaw z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    // Elements whose Dostawa constructor throws are skipped silently.
                    try
                    {
                        listaDostawSklep.Add(new ShoperSklep.Dostawy.Dostawa(element));
                    }
                    catch
                    {
                    }
                }
            }

            return listaDostawSklep;
        }


        /// <summary>
        /// Zwraca listę Płatności
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista Płatności ze sklepu</returns>
        public static List<ShoperSklep.Platnosci.Płatności> getPaymentList(string session)
        {
            // Holds the payment methods that could be built from the reply.
            List<ShoperSklep.Platnosci.Płatności> listaPlatnosciSklep = new List<ShoperSklep.Platnosci.Płatności>();

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "payment.list", new object[] { true, true, true, "" } };
            // Calls "payment.list" with three true flags and an empty string.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się zaktpobrać listy płatności z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    // Elements whose Płatności constructor throws are skipped silently.
                    try
                    {
                        listaPlatnosciSklep.Add(new ShoperSklep.Platnosci.Płatności(element));
                    }
                    catch
                    {
                    }
                }
            }

            return listaPlatnosciSklep;
        }

        /// <summary>
        /// Pobiera stawki VAT
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista stawek</returns>
        public static List<Tax> getTaxes(string session)
        {
            // The capacity only preallocates space.
            List<Tax> stawki = new List<Tax>(100000);

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "tax.list", new object[] { true, "" } };
            // Calls "tax.list" with true and an empty string.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać stawek VAT z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    // There is no try/catch here, so a Tax constructor that throws stops the whole
                    // read.
                    stawki.Add(new Tax(element));
                }
            }

            return stawki;
        }

        /// <summary>
        /// Pobiera atrybuty
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista atrybutów</returns>
        public static List<Atrybuty> getAttributes(string session)
        {
            // The capacity only preallocates space.
            List<Atrybuty> atrybutySklep = new List<Atrybuty>(100000);

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "attribute.group.list", new object[] { true, true, "" } };
            // Calls "attribute.group.list" with true, true and an empty string.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać atrybutów z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    // A failing Atrybuty constructor propagates to the caller.
                    atrybutySklep.Add(new Atrybuty(element));
                }
            }

            return atrybutySklep;
        }

        /// <summary>
        /// Pobiera jednostki miary (wg. ich nazwy czyli "szt." i "m" itp)
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Słownik {nazwa:id}</returns>
        public static Dictionary<string, string> getUnits(string session)
        {
            // Maps the Polish unit name to the unit ID, both as strings.
            Dictionary<string, string> jednostki = new Dictionary<string, string>(10000);

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "unit.list", new object[] { true, true, "" } };
            // Calls "unit.list" with true, true and an empty string.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać jednostek miary z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;

                foreach (Dictionary<string, object> element in dane)
                {
                    // The name is read from translations.pl_PL.name, as in getDeliveryList.
                    Dictionary<string, object> temp = element["translations"] as Dictionary<string, object>;
                    temp = temp["pl_PL"] as Dictionary<string, object>;
                    // Duplicate unit names make Add throw ArgumentException.
                    jednostki.Add(temp["name"].ToString(), element["unit_id"].ToString());
                }
            }

            return jednostki;
        }

        /// <summary>
        /// Zapisuje atrybuty z kategoriami do sklepu
        /// </summary>
        /// <param name="session">Sesja</param>
        /// <param name="atrybuty">Atrybuty do zapisu</param>
        /// <returns></returns>
        public static int saveAttributeCategories(string session, List<Atrybuty> atrybuty)
        {
            // Sends one "attribute.group.create" request per attribute.
            foreach (Atrybuty a in atrybuty)
            {
                //Przygotowanie kolekcji dla atrybutu
                Dictionary<string, object> kategoriaAtrybutu = new Dictionary<string, object>(4);
                kategoriaAtrybutu.Add("name", a.name);
                // The language ID is fixed at 1 and every group is created active.
                kategoriaAtrybutu.Add("lang_id",1);// konfiguracja id
                kategoriaAtrybutu.Add("active",1);
                // The attribute's categories are copied into an object[] so they are serialized as
                // a JSON array.
                object[] kategorie = new object[a.categories.Count];
                for (int i = 0; i < a.categories.Count; i++)
                {
                    kategorie[i] = a.categories[i];
                }
                kategoriaAtrybutu.Add("categories", kategorie);

                //Wykonanie wywołania JSON-RPC i pobranie wyniku
                object[] wywolanie = { session, "attribute.group.create", new object[] { kategoriaAtrybutu } };
                object odpowiedz = sendApiRequest("call", wywolanie);

                //sprawdzenie odpowiedzi
                if (odpowiedz is Dictionary<string, object>)
                {
                    Dictionary<string, object> wynik = (Dictionary<string, object>)odpowiedz;

                    if (wynik.ContainsKey("error")) //Błąd wywołania
                    {
                        Log.Error(string.Format("Wystąpił błąd: {0}, kod: {1}", wynik["error"], wynik["code"]));
                    }
                }
            }

            // Always returns 0, whatever the individual requests returned.
            return 0;
        }

        /// <summary>
        /// Zwraca listę zamówień ze sklepu
        /// </summary>
        /// <param name="session">Sesja wywołania</param>
        /// <returns>Lista zamówień ze sklepu</returns>
        public static List<ShoperSklep.Orders.Zamówienia> getOrders(string session, int idOstatniegoZamowienia)
        {
            // The capacity only preallocates space.
            List<ShoperSklep.Orders.Zamówienia> zamowienia = new List<ShoperSklep.Orders.Zamówienia>(100000);

            //Wykonanie wywołania JSON-RPC i pobranie wyniku
            object[] wywolanie = { session, "order.new.list", new object[] { true, true,idOstatniegoZamowienia  } };
            // Calls "order.new.list" with true, true and the last order ID the caller already has.
            object odpowiedz = sendApiRequest("call", wywolanie);

            //sprawdzenie odpowiedzi
            if (odpowiedz is int && (int)odpowiedz == -1) //Błąd wywołania
            {
                getError(session, "Nie udało się pobrać zamówień z powodu błędu");
            }
            else if (odpowiedz is object[])
            {
                object[] dane = (object[])odpowiedz;


                foreach (Dictionary<string, object> element in dane)
                {
                    // Each element is converted to a Zamówienia. There is no try/catch, so a
                    // failing conversion stops the whole read.
                    zamowienia.Add(new ShoperSklep.Orders.Zamówienia(element));


                }
            }

            return zamowienia;
        }
        #endregion
    }
}
