/*
 * Loads the ShoperSklep plugin assembly from the program's directory, creates its single ISklep
 * implementation, stores it in Program.ProviderSklepowy, then handles the command-line arguments
 * strictly in order. An argument with an '=' after its first character sets a static Konfiguracja
 * property, so a setting affects only the tasks that come after it. Every other argument is a task
 * passed to the plugin. Processing stops with exit code 1 at the first unknown setting or task,
 * and tasks already run are not undone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SynchronizatorECommerce2Ksiegowy;

namespace Przyklad
{
    /// <summary>
    /// Przykładowy program: robi za program-gospodarza tyle, ile trzeba, by uruchomić zadania wtyczki ShoperSklep
    /// </summary>
    public static class Start
    {
        /// <summary>
        /// Argumenty: Nazwa=Wartość ustawia właściwość Konfiguracja, każdy inny to zadanie, wykonywane po kolei
        /// </summary>
        [STAThread]
        public static int Main(string[] argumenty)
        {
            // Tak jak gospodarz: ładuje bibliotekę wtyczki i tworzy klasę implementującą ISklep
            Assembly wtyczka = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShoperSklep.dll"));
            // Single throws unless exactly one non-interface type in the assembly is assignable to
            // ISklep.
            Type typ = wtyczka.GetTypes().Single(t => typeof(ISklep).IsAssignableFrom(t) && !t.IsInterface);
            // Passing true lets Activator use a non-public parameterless constructor.
            ISklep sklep = (ISklep)Activator.CreateInstance(typ, true);
            Program.ProviderSklepowy = sklep;
            Console.WriteLine("Provider sklepu: " + sklep.NazwaSklepu());

            foreach (string argument in argumenty)
            {
                int znak = argument.IndexOf('=');
                // "Limit=5" gives znak 5, so the name is "Limit" and the value is "5". An argument
                // starting with '=' gives znak 0 and falls through to the task switch, where it is
                // rejected as unknown.
                if (znak > 0)
                {
                    // GetProperty with only a name finds public properties and matches the name
                    // case-sensitively.
                    PropertyInfo ustawienie = typeof(Konfiguracja).GetProperty(argument.Substring(0, znak));
                    if (ustawienie == null)
                    {
                        Console.Error.WriteLine("Nieznane ustawienie: " + argument);
                        return 1;
                    }
                    // The value is everything after the first '=', so "A=b=c" assigns "b=c".
                    // SetValue with a null target works only for static properties. The invariant
                    // culture makes "0.5" parse with a dot on any system locale, and a failed
                    // conversion throws out of Main.
                    ustawienie.SetValue(null, Convert.ChangeType(argument.Substring(znak + 1), ustawienie.PropertyType, CultureInfo.InvariantCulture));
                    continue;
                }
                Console.WriteLine("== " + argument);
                switch (argument)
                {
                    case "duza":
                        // Each import takes the translation object built by the same plugin
                        // instance.
                        sklep.ZaimportujDużąPaczkęNaSklepie(sklep.ITranslacjaDuzaPaczka());
                        break;
                    case "mala":
                        sklep.ZaimportujMałąPaczkęNaSklepie(sklep.ITranslacjaMalaPaczka());
                        break;
                    case "zamowienia":
                        sklep.PobierzZamowienia();
                        Console.WriteLine("Zapisano " + Konfiguracja.KatalogWybranegoProfilu + "zamowienia.xml");
                        break;
                    case "dostawy":
                        Wypisz(sklep.PobierzDostawy());
                        break;
                    case "platnosci":
                        Wypisz(sklep.PobierzPlatnosci());
                        break;
                    case "kategorie":
                        Wypisz(sklep.PobierzListeKateogrii());
                        break;
                    case "usun-producentow":
                        sklep.UsunProducentow();
                        break;
                    case "usun-kategorie":
                        sklep.UsunKategorie();
                        break;
                    case "usun-towary":
                        sklep.UsunTowary();
                        break;
                    case "usun-zdjecia":
                        sklep.UsunZdjecia();
                        break;
                    case "konfiguracja":
                        OknoKonfiguracji(sklep);
                        break;
                    default:
                        Console.Error.WriteLine("Nieznane zadanie: " + argument);
                        // Tasks before this one have already run.
                        return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Prints one entry per line, in list order.
        /// </summary>
        private static void Wypisz(List<string> lista)
        {
            foreach (string wpis in lista)
                Console.WriteLine(wpis);
        }

        /// <summary>
        /// Okno z zakładkami ustawień providera i przyciskiem "Testuj", jak w oknie ustawień gospodarza
        /// </summary>
        private static void OknoKonfiguracji(ISklep sklep)
        {
            // Controls that do not implement ITabTest are still shown, but they are never loaded,
            // tested or saved.
            List<Control> zakladki = sklep.PobierzListeUstawien();
            foreach (ITabTest zakladka in zakladki.OfType<ITabTest>())
            {
                // Each tab gets the provider name first, then loads its stored settings, then
                // refreshes its fields.
                zakladka.NazwaProvidera(sklep.NazwaSklepu());
                zakladka.WczytajDodatkoweUstawienia();
                zakladka.PrzeładujFormatke();
            }

            Form okno = new Form { Text = "Ustawienia sklepu " + sklep.NazwaSklepu(), Width = 880, Height = 620 };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            panel.Controls.AddRange(zakladki.ToArray());
            Button testuj = new Button { Text = "Testuj", AutoSize = true };
            TextBox raport = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Width = 790, Height = 110 };
            testuj.Click += (nadawca, zdarzenie) =>
            {
                Testowanie testowanie = new Testowanie();
                // All stops at the first tab whose test fails, so later tabs are not tested. Every
                // tested tab writes to the same Testowanie log.
                bool udany = zakladki.OfType<ITabTest>().All(a => a.TestujCechyIPola(testowanie));
                // Settings are saved only when every tab passes, so a failed test leaves all
                // stored settings unchanged.
                if (udany)
                    foreach (ITabTest zakladka in zakladki.OfType<ITabTest>())
                        zakladka.ZapiszDodatkoweUstawienia();
                raport.Text = testowanie.Log + Environment.NewLine + (udany ? "Test udany, ustawienia zapisane." : "Test nieudany.");
            };
            panel.Controls.Add(testuj);
            panel.Controls.Add(raport);
            okno.Controls.Add(panel);
            // Application.Run blocks until the window is closed, so tasks listed after
            // "konfiguracja" run only after that.
            Application.Run(okno);
        }
    }
}
