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
        /// Maksimum i bieżący krok paska postępu
        /// </summary>
        private static int maksimum, krok;

        public static void Tip(string tresc)
        {
            Console.WriteLine(tresc);
        }

        public static void Tip(string tresc, bool szczegolowy)
        {
            Tip(tresc);
        }

        public static void Error(string tresc)
        {
            Console.WriteLine("BŁĄD: " + tresc);
        }

        public static void Error(string tresc, Exception wyjatek)
        {
            Error(tresc + " (" + wyjatek.GetType().Name + ")");
        }

        public static void StatusMax(int maksimum)
        {
            Log.maksimum = maksimum;
        }

        public static void StatusPerformStep(int krok)
        {
            Log.krok = krok;
        }

        public static void StatusReset()
        {
            krok = 0;
        }
    }
}
