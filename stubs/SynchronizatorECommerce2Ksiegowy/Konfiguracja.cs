// Zastępstwo typu Konfiguracja programu-gospodarza SynchronizatorECommerce2Ksiegowy:
// ustawienia wybranego profilu, które gospodarz trzyma w swojej bazie.
namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Ustawienia wybranego profilu synchronizacji
    /// </summary>
    public static class Konfiguracja
    {
        public static string AdresSklepu { get; set; } = "";
        public static string LoginFTP { get; set; } = "";
        public static string HasloFTP { get; set; } = "";

        /// <summary>
        /// Katalog profilu zakończony separatorem (dopisywane są do niego nazwy plików)
        /// </summary>
        public static string KatalogWybranegoProfilu { get; set; } = "";
        public static string DomyslnaJednostkaMiary { get; set; } = "";
        public static string DomyslnyCzasDosatwy { get; set; } = "";
        public static int OstatnieZaimportowaneZamowienie { get; set; }
        public static bool MatchowaniePoSymbolu { get; set; }
        public static bool OdznaczanieNieaktywnychTowarowPoSymbolu { get; set; }
        public static bool UsuwajBrakujaceZdjecia { get; set; }
        public static bool ŁączOpisyNaSklepie { get; set; }
        public static bool SynchronizujTylkoStany { get; set; }
        public static decimal DomyślnaWaga { get; set; }
    }
}
