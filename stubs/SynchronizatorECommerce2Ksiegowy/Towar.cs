// Zastępstwo typu Towar programu-gospodarza SynchronizatorECommerce2Ksiegowy:
// towar programu księgowego, tak jak gospodarz podaje go providerowi.
using System.Collections.Generic;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Towar programu księgowego
    /// </summary>
    public class Towar
    {
        public int? ID { get; set; }

        /// <summary>
        /// Moduł księgowy, z którego pochodzi towar
        /// </summary>
        public string Provider { get; set; } = "";
        public string Symbol { get; set; } = "";
        public string NazwaTowaru { get; set; } = "";
        public string Opis { get; set; } = "";

        /// <summary>
        /// Ścieżki kategorii A/B/C, kilka złączonych znakiem ;
        /// </summary>
        public string NazwaGrupy { get; set; } = "";
        public string PodstawowyKodKreskowy { get; set; } = "";
        public string ProducentNazwa { get; set; } = "";
        public int ProducentID { get; set; }
        public decimal CenaBrutto { get; set; }
        public decimal StanDostepnyTowaru { get; set; }
        public decimal StawkaVAT { get; set; }
        public decimal? Masa { get; set; }

        /// <summary>
        /// Dodatkowe opisy: nazwa -> treść
        /// </summary>
        public Dictionary<string, string> DodatkoweOpisy { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Nazwy plików zdjęć
        /// </summary>
        public List<string> Zdjęcia { get; set; } = new List<string>();

        /// <summary>
        /// Zdjęcia z sieci: nazwa pliku -> adres URL
        /// </summary>
        public Dictionary<string, string> HttpZdjęcia { get; set; } = new Dictionary<string, string>();
    }
}
