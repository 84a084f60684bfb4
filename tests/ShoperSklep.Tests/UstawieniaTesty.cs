/*
 * Drives the settings tab from PobierzListeUstawien the way a user would. The tests find its
 * controls by name, type into the text boxes, run its check through ITabTest and click its button.
 * Results are read from the Testowanie report and from the log captured by Wspolne.
 */
using System.Linq;
using System.Windows.Forms;
using SynchronizatorECommerce2Ksiegowy;
using Xunit;

namespace ShoperSklep.Tests
{
    public class UstawieniaTesty : Wspolne
    {
        private readonly Control zakladka;

        public UstawieniaTesty()
        {
            // This constructor runs after Wspolne's, so the tab is built with the test server
            // address already set. Single fails the test unless there is exactly one tab.
            zakladka = Sklep.PobierzListeUstawien().Single();
        }

        private T Kontrolka<T>(string nazwa)
        {
            // Find searches nested controls as well, and Single fails on a missing or repeated
            // name. The cast through object allows any requested type.
            return (T)(object)zakladka.Controls.Find(nazwa, true).Single();
        }

        private Testowanie Testuj(string adres, string haslo, bool oczekiwany)
        {
            // The address and both login fields are filled on every call, so each check uses these
            // values and none left over from an earlier call.
            Kontrolka<Solex.CustomTextBox>("ShoperSklep_AdresSklepu").TextBox = adres;
            Kontrolka<Solex.CustomTextBox>("ShoperSklep_FTPLogin").TextBox = "webapi";
            Kontrolka<Solex.CustomTextBox>("ShoperSklep_FTPHaslo").TextBox = haslo;
            var testowanie = new Testowanie();
            Assert.Equal(oczekiwany, ((ITabTest)zakladka).TestujCechyIPola(testowanie));
            return testowanie;
        }

        [Fact]
        public void TestOdrzucaAdresBezHttpIBezUkosnika()
        {
            // A missing http prefix and a missing trailing slash each fail with their own report
            // line.
            Assert.Contains("Adres sklepu nie zawiera przedrostka http://", Testuj("127.0.0.1/", "tajne-haslo", false).Log);
            Assert.Contains("Adres sklepu musi być zakończony przyrostkiem /", Testuj("http://127.0.0.1", "tajne-haslo", false).Log);
        }

        [Fact]
        public void ZakladkaPokazujeCzasyDostawyIJednostkiILogujeSieDoSklepu()
        {
            Assert.Equal(new[] { "brak", "24 godziny", "3 dni", "7 dni" }, Pozycje("ShoperSklep_DomyslnyCzasDostawy"));
            Assert.Equal(new[] { "szt.", "kg", "m" }, Pozycje("ShoperSklep_DomyslnaJednostkaMiary"));

            // The correct password must report a successful login, and the wrong one a failed
            // connection.
            Assert.Contains("Logowanie do sklepu...OK", Testuj(Konfiguracja.AdresSklepu, "tajne-haslo", true).Log);
            Assert.Contains("Nie udało się połączyć ze sklepem", Testuj(Konfiguracja.AdresSklepu, "zle-haslo", false).Log);
        }

        private string[] Pozycje(string nazwa)
        {
            var lista = Kontrolka<Solex.CustomComboBox>(nazwa).Controls.OfType<ComboBox>().Single();
            return lista.Items.Cast<object>().Select(a => a.ToString()).ToArray();
        }

        [Fact]
        public void TestOdrzucaPoleDziesietneKtoreNieJestLiczba()
        {
            // A non-numeric default weight must mark the test as failed and stop it before any
            // connection is attempted.
            Kontrolka<Solex.CustomTextBox>("ShoperSklep_DomyslnaWaga").TextBox = "dużo";
            var testowanie = Testuj(Konfiguracja.AdresSklepu, "tajne-haslo", false);
            Assert.Contains("Domyślna waga", testowanie.Log);
            Assert.True(testowanie.Nieudany);
            Assert.DoesNotContain("Łączenie ze sklepem", testowanie.Log);
        }

        [Fact]
        public void PrzyciskUsuwaWszystkieZdjeciaZeSklepu()
        {
            System.IO.File.WriteAllBytes(Katalog + "kubek.png", new byte[] { 1, 2, 3 });
            DuzaPaczka(Towar(1, "KUB-01", "Dom", inne: "<Zdjęcia><zdjecie>kubek.png</zdjecie></Zdjęcia>"));
            Assert.Single(ZdjeciaSklepu("KUB-01"));

            Testuj(Konfiguracja.AdresSklepu, "tajne-haslo", true);
            Kontrolka<Button>("button1").PerformClick();
            Assert.Empty(ZdjeciaSklepu("KUB-01"));

            // The button uses the password in the text box: with the valid one the photo is
            // deleted, and with the wrong one typed in it logs a connection error.
            Kontrolka<Solex.CustomTextBox>("ShoperSklep_FTPHaslo").TextBox = "zle-haslo";
            Kontrolka<Button>("button1").PerformClick();
            Assert.Contains("BŁĄD: Nie udało się połączyć ze sklepem", Dziennik);
        }

        [Fact]
        public void NiedostepnySklepToBladANiePustaOdpowiedz()
        {
            // A new tab is built so it picks up the changed address, on which no server is
            // expected. Both the button and PobierzDostawy must report a connection error instead
            // of an empty result.
            Konfiguracja.AdresSklepu = "http://127.0.0.1:1/";
            var niedostepna = Sklep.PobierzListeUstawien().Single();
            ((Button)niedostepna.Controls.Find("button1", true).Single()).PerformClick();
            Assert.Contains("BŁĄD: Wystąpił błąd z łącznością ze sklepem", Dziennik);
            Assert.StartsWith("Wystąpił błąd z łącznością ze sklepem", Assert.ThrowsAny<System.Exception>(() => Sklep.PobierzDostawy()).Message);
        }
    }
}
