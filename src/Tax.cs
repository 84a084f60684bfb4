/*
 * Reads a tax rate from a shop map: tax_id as an int, value through Helpers.ParserPrzecinekKropka
 * cast to double, and name as text. Absent keys leave their defaults.
 */
using System;
using System.Collections.Generic;

namespace ShoperSklep
{
    public class Tax
    {
        public int tax_id;
        public double value;
        public string name;

        public Tax(Dictionary<string, object> słownik)
        {
            if (słownik.ContainsKey("tax_id")) tax_id = Convert.ToInt32(słownik["tax_id"]);
            if (słownik.ContainsKey("value")) value = (double)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["value"].ToString());
            if (słownik.ContainsKey("name")) name = słownik["name"].ToString();
        }
    }
}
