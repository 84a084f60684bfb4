/*
 * Holds one language's product texts, SEO fields and ordering flags as read from the shop;
 * ShoperTowar builds one from the pl_PL entry of a product's translations map. Each key is copied
 * only when present, so missing ones stay null for strings and 0 for integers.
 */
using System;
using System.Collections.Generic;

using SynchronizatorECommerce2Ksiegowy;

namespace ShoperSklep
{
    /// <summary>
    /// Opis towaru w danym języku wg systemu sklepowego
    /// </summary>
    public class Translations
    {
        public string name;
        public string short_description;
        public string description;
        public int active;
        public string seo_title;
        public string seo_description;
        public string seo_keywords;
        public int order;
        public int main_page;
        public int main_page_order;
        public Translations(Dictionary<string, object> słownik)
        {
            // String fields use ToString on the stored object, so a numeric value such as 5
            // becomes "5". Integer fields use Convert.ToInt32, which also accepts numeric strings
            // such as "1".
            if (słownik.ContainsKey("name")) name= słownik["name"].ToString();
            if (słownik.ContainsKey("short_description")) short_description = słownik["short_description"].ToString();
            if (słownik.ContainsKey("description")) description = słownik["description"].ToString();
            if (słownik.ContainsKey("active")) active = Convert.ToInt32(słownik["active"]);
            if (słownik.ContainsKey("seo_title")) seo_title = słownik["seo_title"].ToString();
            if (słownik.ContainsKey("seo_description")) seo_description = słownik["seo_description"].ToString();
            if (słownik.ContainsKey("seo_keywords")) seo_keywords = słownik["seo_keywords"].ToString();
            if (słownik.ContainsKey("order")) order = Convert.ToInt32(słownik["order"]);
            if (słownik.ContainsKey("main_page")) main_page = Convert.ToInt32(słownik["main_page"]);
            if (słownik.ContainsKey("main_page_order")) main_page_order = Convert.ToInt32(słownik["main_page_order"]);
            
        }


    }
}
