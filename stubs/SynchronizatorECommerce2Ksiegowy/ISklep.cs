// Zastępstwo typu ISklep programu-gospodarza SynchronizatorECommerce2Ksiegowy:
// interfejs providera sklepu, który gospodarz odnajduje we wtyczce i wywołuje.
using System.Collections.Generic;
using System.Windows.Forms;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Provider sklepu ładowany przez program z biblioteki wtyczki
    /// </summary>
    public interface ISklep
    {
        System.Drawing.Size? MaksymalnyRozmiarZdjecia();
        bool WymagaDużejPaczki();
        string AdresWywolaniaMalejPaczki();
        string AdresWywolaniaDuzejPaczki();
        string AdresWywolaniaPobieraniaZamowien();
        string AdresSprawdzanieLicencjiSklepu();
        string AdresFTPWrzuceniaMalejPaczki();
        string AdresFTPWrzuceniaDuzejPaczki();
        string AdresFTPWrzuceniaPlikow();
        string AdresFTPWrzuceniaCSV();
        string AdresFTPPobieraniaZamowien();
        string AdresPotwierdzeniaZamowienia(string id);
        string AdresSynchronizacji();
        string NazwaSklepu();
        string AdresWysylaniaBledow(string idzamowienia, string trescbledu);
        string AdresSklepuDoPrzyciskuOProgramie();
        string ITranslacjaDuzaPaczka();
        string ITranslacjaMalaPaczka();
        string Wersja();
        void Wersja(string wersja);
        string AdresSynchronizacjiProvidera(string provider);
        Dictionary<string, string> RodzajePlatnosci();
        List<Control> PobierzListeUstawien();
        void PobierzZamowienia();
        void ZaimportujDużąPaczkęNaSklepie(string nazwaPliku);
        List<string> PobierzListeZdjec();
        void SynchronizujZdjecia(Towar towarXML, int idTowaru);
        void ZaimportujMałąPaczkęNaSklepie(string nazwaPliku);
        bool ObslugujeEksportTowarow();
        bool ObslugujeImportTowarow();
        bool ImportZdjecPoStronieSklepu();
        bool ObsługujePobieranieZamówień();
        bool AdresSklepuBezFormatowania();
        void ZmienStatusyZamowien(List<ZamowienieGlobal> listaZamowien);
        string AdresZmianyStatusuZamowienia(string id);
        bool ObsługujeSynchronizacjęStatusówZamówień();
        bool ObsługujePobieranieDostaw();
        List<string> PobierzDostawy();
        void UsunProducentow();
        void UsunKategorie();
        void UsunTowary();
        void UsunZdjecia();
        bool ObsługujePobieraniePlatnosci();
        List<string> PobierzPlatnosci();
        bool ObsługujePobieranieKategorii();
        List<string> PobierzListeKateogrii();
        bool WymagaCechDlaMalejpaczki();
        List<Towar> PobierzTowary();
    }

    /// <summary>
    /// Zakładka ustawień providera, którą program testuje i zapisuje
    /// </summary>
    public interface ITabTest
    {
        void PrzeładujFormatke();
        bool TestujCechyIPola(Testowanie testowanie);
        void ZapiszDodatkoweUstawienia();
        void WczytajDodatkoweUstawienia();
        string NazwaProvidera();
        void NazwaProvidera(string nazwa);
    }

    /// <summary>
    /// Zamówienie programu (tu tylko nazwane w parametrze ZmienStatusyZamowien)
    /// </summary>
    public class ZamowienieGlobal
    {
    }

    /// <summary>
    /// Program-gospodarz
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Provider sklepu załadowany przez program; ustawia go ten, kto ładuje wtyczkę
        /// </summary>
        public static ISklep ProviderSklepowy { get; set; }
    }
}
