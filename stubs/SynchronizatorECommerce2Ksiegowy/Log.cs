// Zastępstwo typu Log programu-gospodarza SynchronizatorECommerce2Ksiegowy:
// gospodarz pokazuje komunikaty i pasek postępu w oknie, tu idą na konsolę i do liczników.
using System;

namespace SynchronizatorECommerce2Ksiegowy
{
    /// <summary>
    /// Dziennik komunikatów i postęp operacji
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Maksimum paska postępu
        /// </summary>
        public static int Maksimum { get; private set; }

        /// <summary>
        /// Bieżący krok paska postępu
        /// </summary>
        public static int Krok { get; private set; }

        public static void Tip(string tresc)
        {
            Console.WriteLine(tresc);
        }

        public static void Tip(string tresc, bool szczegolowy)
        {
            Console.WriteLine(tresc);
        }

        public static void Error(string tresc)
        {
            Console.WriteLine("BŁĄD: " + tresc);
        }

        public static void Error(string tresc, Exception wyjatek)
        {
            Console.WriteLine("BŁĄD: " + tresc + " (" + wyjatek.GetType().Name + ")");
        }

        public static void StatusMax(int maksimum)
        {
            Maksimum = maksimum;
        }

        public static void StatusPerformStep(int krok)
        {
            Krok = krok;
        }

        public static void StatusReset()
        {
            Krok = 0;
        }
    }
}
