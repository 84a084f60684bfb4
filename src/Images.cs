/*
 * Builds one product image record from a key/value map sent by the shop, copying only the keys
 * that are present, so an absent key leaves its field at 0 or null. ShoperTowar creates one of
 * these for each element of a product's "images" array.
 */
using System;
using System.Collections.Generic;

using SynchronizatorECommerce2Ksiegowy;

namespace ShoperSklep
{
    /// <summary>
    /// Zdjęcie towaru wg systemu sklepowego
    /// </summary>
    public class Images
    {
        public int gfx_id;
        public int product_id;
        public int main;
        public int order;
        public string name;
        public string unic_name;
        public Images(Dictionary<string, object> słownik)
        {
            // Convert.ToInt32 accepts either a number or a numeric string from the map; a
            // non-numeric string throws FormatException.
            if (słownik.ContainsKey("gfx_id")) gfx_id = Convert.ToInt32(słownik["gfx_id"]);
            if (słownik.ContainsKey("product_id")) product_id = Convert.ToInt32(słownik["product_id"]);
            if (słownik.ContainsKey("main")) main = Convert.ToInt32(słownik["main"]);
            if (słownik.ContainsKey("order")) order = Convert.ToInt32(słownik["order"]);
            if (słownik.ContainsKey("name")) name = słownik["name"].ToString();
            if (słownik.ContainsKey("unic_name")) unic_name = słownik["unic_name"].ToString();

        }
    }
}
