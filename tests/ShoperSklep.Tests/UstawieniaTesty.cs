using System;
using System.Linq;
using System.Windows.Forms;
using SynchronizatorECommerce2Ksiegowy;
using Xunit;

namespace ShoperSklep.Tests
{
    public class UstawieniaTesty
    {
        [Fact]
        public void TestOdrzucaAdresBezHttpIBezUkosnika()
        {
            var typ = typeof(ShoperLib).Assembly.GetTypes().Single(t => typeof(ISklep).IsAssignableFrom(t));
            Program.ProviderSklepowy = (ISklep)Activator.CreateInstance(typ, true);
            var zakladka = (ITabTest)Program.ProviderSklepowy.PobierzListeUstawien().Single();
            var adres = (Solex.CustomTextBox)((Control)zakladka).Controls.Find("ShoperSklep_AdresSklepu", true).Single();

            adres.TextBox = "sklep.example/";
            var testowanie = new Testowanie();
            Assert.False(zakladka.TestujCechyIPola(testowanie));
            Assert.Contains("Adres sklepu nie zawiera przedrostka http://", testowanie.Log);

            adres.TextBox = "http://sklep.example";
            testowanie = new Testowanie();
            Assert.False(zakladka.TestujCechyIPola(testowanie));
            Assert.Contains("Adres sklepu musi być zakończony przyrostkiem /", testowanie.Log);
        }
    }
}
