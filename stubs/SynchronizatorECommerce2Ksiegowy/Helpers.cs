// Zastępstwo typu Helpers programu-gospodarza SynchronizatorECommerce2Ksiegowy:
// gospodarz sam tworzy paczki towarów; tu są czytane z plików XML w formacie opisanym w README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Funkcje pomocnicze programu
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Zamienia tekst na liczbę, separatorem dziesiętnym może być przecinek lub kropka
        /// </summary>
        public static decimal ParserPrzecinekKropka(string wartosc)
        {
            return decimal.Parse(wartosc.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Towary dużej paczki (plik ITranslacjaDuzaPaczka providera)
        /// </summary>
        public static List<Towar> ListaTowarowXML()
        {
            return WczytajTowary(Program.ProviderSklepowy.ITranslacjaDuzaPaczka());
        }

        /// <summary>
        /// Towary małej paczki (plik ITranslacjaMalaPaczka providera)
        /// </summary>
        public static List<Towar> ListaTowarowMałyXML()
        {
            return WczytajTowary(Program.ProviderSklepowy.ITranslacjaMalaPaczka());
        }

        /// <summary>
        /// Ścieżki wszystkich plików w katalogu wybranego profilu i jego podkatalogach
        /// </summary>
        public static List<string> ListaPlikow
        {
            get { return Directory.GetFiles(Konfiguracja.KatalogWybranegoProfilu, "*", SearchOption.AllDirectories).ToList(); }
        }

        /// <summary>
        /// Czyta towary z pliku: &lt;towary&gt;&lt;towar&gt; z elementem na każde pole towaru
        /// </summary>
        private static List<Towar> WczytajTowary(string plik)
        {
            List<Towar> towary = new List<Towar>();
            foreach (XElement element in XDocument.Load(plik).Root.Elements("towar"))
            {
                Towar towar = new Towar();
                foreach (XElement pole in element.Elements())
                {
                    var wlasciwosc = typeof(Towar).GetProperty(pole.Name.LocalName);
                    if (wlasciwosc == null)
                        throw new InvalidDataException("Nieznane pole towaru: " + pole.Name.LocalName);
                    if (wlasciwosc.PropertyType == typeof(string))
                        wlasciwosc.SetValue(towar, pole.Value);
                    else if (wlasciwosc.PropertyType == typeof(List<string>))
                        wlasciwosc.SetValue(towar, pole.Elements().Select(a => a.Value).ToList());
                    else if (wlasciwosc.PropertyType == typeof(Dictionary<string, string>))
                        wlasciwosc.SetValue(towar, pole.Elements().ToDictionary(a => (string)a.Attribute("nazwa"), a => a.Value));
                    else
                    {
                        Type typ = Nullable.GetUnderlyingType(wlasciwosc.PropertyType) ?? wlasciwosc.PropertyType;
                        wlasciwosc.SetValue(towar, Convert.ChangeType(ParserPrzecinekKropka(pole.Value), typ));
                    }
                }
                towary.Add(towar);
            }
            return towary;
        }
    }
}
