/*
 * Reads payment-method records and their translations from string-keyed dictionaries. Only the
 * keys that are present are copied, and only the pl_PL translation is kept.
 */
using System;
using System.Collections.Generic;

namespace ShoperSklep.Platnosci
{
    public class Płatności
    {
        public Int32 payment_id { get; set; }
        public int install { get; set; }
        public int order { get; set; }
        public string name { get; set; }

        public Dictionary<String, Translations> translations { get; set; }

        /// <summary>
        /// payment_id, install and order accept any value Convert.ToInt32 handles, such as numeric
        /// strings.
        /// </summary>
        public Płatności(Dictionary<String, Object> o)
        {
            if (o.ContainsKey("payment_id")) payment_id = Convert.ToInt32(o["payment_id"]);
            if (o.ContainsKey("install")) install = Convert.ToInt32(o["install"]);
            if (o.ContainsKey("order")) order = Convert.ToInt32(o["order"]);
            if (o.ContainsKey("name")) name = o["name"].ToString();
            // translations stays null when the key is absent. When the key is present, only pl_PL
            // is read, and that entry is required.
            if (o.ContainsKey("translations"))
            {
                // Although the dictionary is sized for many entries, it receives exactly one.
                translations = new Dictionary<string, Translations>(1000);
                Dictionary<String, Object> t = o["translations"] as Dictionary<String, Object>;
                translations.Add("pl_PL", new Translations(t["pl_PL"] as Dictionary<String, Object>));
            }
        }
    }

    public class Translations
    {
        public Int32 translation_id { get; set; }
        public Int32 payment_id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string notify { get; set; }
        public string notify_mail { get; set; }
        public int active { get; set; }
        public int lang_id { get; set; }

        /// <summary>
        /// Integer fields go through Convert.ToInt32 and text fields through ToString; absent keys
        /// leave 0 or null.
        /// </summary>
        public Translations(Dictionary<String, Object> o)
        {
            if (o.ContainsKey("translation_id")) translation_id = Convert.ToInt32(o["translation_id"]);
            if (o.ContainsKey("payment_id")) payment_id = Convert.ToInt32(o["payment_id"]);
            if (o.ContainsKey("title")) title = o["title"].ToString();
            if (o.ContainsKey("description")) description = o["description"].ToString();
            if (o.ContainsKey("notify")) notify = o["notify"].ToString();
            if (o.ContainsKey("notify_mail")) notify_mail = o["notify_mail"].ToString();
            if (o.ContainsKey("active")) active = Convert.ToInt32(o["active"]);
            if (o.ContainsKey("lang_id")) lang_id = Convert.ToInt32(o["lang_id"]);
        }
    }
}
