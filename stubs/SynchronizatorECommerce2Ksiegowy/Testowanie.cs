// Zastępstwo typów Testowanie i WpisUstawienia programu-gospodarza SynchronizatorECommerce2Ksiegowy.
using System;
using System.Collections.Generic;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Stan testowania ustawień: status i raport, który zakładka uzupełnia
    /// </summary>
    public class Testowanie
    {
        private readonly List<string> raport = new List<string>();

        public string Status { get; set; }

        /// <summary>
        /// Każde ustawienie dopisuje linię raportu; odczyt daje cały raport
        /// </summary>
        public string Log
        {
            get { return string.Join(Environment.NewLine, raport); }
            set
            {
                raport.Add(value);
                Console.WriteLine(value);
            }
        }

        /// <summary>
        /// Czy test oznaczono jako nieudany
        /// </summary>
        public bool Nieudany { get; private set; }

        public void Fail()
        {
            Nieudany = true;
        }
    }

    /// <summary>
    /// Wpis listy ustawień; pokazuje swoją nazwę
    /// </summary>
    public class WpisUstawienia
    {
        public string Nazwa { get; private set; }
        public string Wartosc { get; private set; }

        public WpisUstawienia(string nazwa, string wartosc)
        {
            Nazwa = nazwa;
            Wartosc = wartosc;
        }

        public override string ToString()
        {
            return Nazwa;
        }
    }
}
