// Zastępstwo typów TabelaIdentyfikatorow i TabelaIdentyfikatorowHelpers programu-gospodarza
// SynchronizatorECommerce2Ksiegowy: gospodarz trzyma powiązania towarów w swojej bazie,
// tu w pliku identyfikatory.txt w katalogu wybranego profilu.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Powiązanie towaru programu księgowego z towarem sklepu
    /// </summary>
    public class TabelaIdentyfikatorow
    {
        public string ModulKsiegowy { get; set; }
        public string Sklep { get; set; }
        public int IDprodksiegowy { get; set; }
        public int IDproduktuSklepu { get; set; }

        public TabelaIdentyfikatorow(string modulKsiegowy, string sklep, int idKsiegowy, int idSklepu)
        {
            ModulKsiegowy = modulKsiegowy;
            Sklep = sklep;
            IDprodksiegowy = idKsiegowy;
            IDproduktuSklepu = idSklepu;
        }
    }

    /// <summary>
    /// Tabela powiązań towarów, zachowywana między uruchomieniami
    /// </summary>
    public static class TabelaIdentyfikatorowHelpers
    {
        private static string Plik
        {
            get { return Konfiguracja.KatalogWybranegoProfilu + "identyfikatory.txt"; }
        }

        private static List<TabelaIdentyfikatorow> Wczytaj()
        {
            if (!File.Exists(Plik))
                return new List<TabelaIdentyfikatorow>();
            return File.ReadAllLines(Plik).Where(a => a.Length > 0).Select(a => a.Split('\t'))
                .Select(a => new TabelaIdentyfikatorow(a[0], a[1], int.Parse(a[2]), int.Parse(a[3]))).ToList();
        }

        /// <summary>
        /// Dodaje powiązanie; 1 gdy dodano, 0 gdy któryś z towarów jest już powiązany w tym sklepie
        /// </summary>
        public static int DodajIdentyfikator(TabelaIdentyfikatorow wpis)
        {
            if (Wczytaj().Any(a => a.Sklep == wpis.Sklep && (a.IDproduktuSklepu == wpis.IDproduktuSklepu
                || a.IDprodksiegowy == wpis.IDprodksiegowy && a.ModulKsiegowy == wpis.ModulKsiegowy)))
                return 0;
            File.AppendAllLines(Plik, new[] { string.Join("\t", wpis.ModulKsiegowy, wpis.Sklep, wpis.IDprodksiegowy, wpis.IDproduktuSklepu) });
            return 1;
        }

        /// <summary>
        /// Dodaje powiązanie w sklepie bieżącego providera
        /// </summary>
        public static int DodajIdentyfikator(int idKsiegowy, int idSklepu, string modulKsiegowy)
        {
            return DodajIdentyfikator(new TabelaIdentyfikatorow(modulKsiegowy, Program.ProviderSklepowy.NazwaSklepu(), idKsiegowy, idSklepu));
        }

        /// <summary>
        /// ID towaru w sklepie bieżącego providera powiązanego z towarem księgowym lub 0
        /// </summary>
        public static int PobierzIdentyfikator(int idKsiegowy, string modulKsiegowy)
        {
            string sklep = Program.ProviderSklepowy.NazwaSklepu();
            var wpis = Wczytaj().FirstOrDefault(a => a.Sklep == sklep && a.IDprodksiegowy == idKsiegowy && a.ModulKsiegowy == modulKsiegowy);
            return wpis == null ? 0 : wpis.IDproduktuSklepu;
        }

        /// <summary>
        /// Powiązanie towaru sklepu lub null
        /// </summary>
        public static TabelaIdentyfikatorow PobierzTowarPoIDSklepu(int idSklepu, string sklep)
        {
            return Wczytaj().FirstOrDefault(a => a.Sklep == sklep && a.IDproduktuSklepu == idSklepu);
        }

        /// <summary>
        /// Towary księgowe bez powiązania w danym sklepie
        /// </summary>
        public static List<Towar> ListaIDKsiegowaBezPolaczenia(List<Towar> towary, string sklep)
        {
            var tabela = Wczytaj().Where(a => a.Sklep == sklep).ToList();
            return towary.Where(t => !tabela.Any(a => a.IDprodksiegowy == t.ID && a.ModulKsiegowy == t.Provider)).ToList();
        }

        /// <summary>
        /// ID towarów sklepu bez powiązania
        /// </summary>
        public static List<int> ListaIDSklepuBezPolaczenia(List<int> idSklepu, string sklep)
        {
            var tabela = Wczytaj().Where(a => a.Sklep == sklep).ToList();
            return idSklepu.Where(id => !tabela.Any(a => a.IDproduktuSklepu == id)).ToList();
        }
    }
}
