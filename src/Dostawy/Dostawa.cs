/*
 * Maps a shipping-method record, given as a string-keyed dictionary, onto a Dostawa with an
 * optional nested Ranges entry. Integers use Convert.ToInt32 and text uses ToString. Money, weight
 * and range values are read from their string form through Helpers.ParserPrzecinekKropka and then
 * cast to double or float. A missing key leaves the property at its default.
 */
using SynchronizatorECommerce2Ksiegowy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShoperSklep.Dostawy
{
    public class Dostawa
    {
        public int shipping_id { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public string description { get; set; }
        public double cost { get; set; }
        public int lang_id { get; set; }
        public int depend_on_w { get; set; }
        public int tax_id { get; set; }
        public float max_weight { get; set; }
        public float free_shipping { get; set; }
        public int order { get; set; }
        public int is_default { get; set; }
        public string pkwiu { get; set; }
        public double max_cost { get; set; }
        public int active { get; set; }

        public Ranges ranges { get; set; }

        /// <summary>
        /// Once a key is present, every ToString call here expects a non-null value under it; a
        /// null stored under a present key throws.
        /// </summary>
        public Dostawa(Dictionary<String, Object> o)
        {
            if (o.ContainsKey("shipping_id")) shipping_id = Convert.ToInt32(o["shipping_id"]);
            if (o.ContainsKey("lang_id")) lang_id = Convert.ToInt32(o["lang_id"]);
            if (o.ContainsKey("depend_on_w")) depend_on_w = Convert.ToInt32(o["depend_on_w"]);
            if (o.ContainsKey("tax_id")) tax_id = Convert.ToInt32(o["tax_id"]);
            if (o.ContainsKey("order")) order = Convert.ToInt32(o["order"]);
            if (o.ContainsKey("is_default")) is_default = Convert.ToInt32(o["is_default"]);
            if (o.ContainsKey("active")) active = Convert.ToInt32(o["active"]);

            if (o.ContainsKey("name")) name = o["name"].ToString();
            if (o.ContainsKey("url")) url = o["url"].ToString();
            if (o.ContainsKey("description")) description = o["description"].ToString();

            // The helper's result is cast explicitly. max_weight and free_shipping are cast to
            // float, while cost and max_cost are cast to double.
            if (o.ContainsKey("max_cost")) max_cost = (Double)Helpers.ParserPrzecinekKropka(o["max_cost"].ToString());
            if (o.ContainsKey("cost")) cost = (Double)Helpers.ParserPrzecinekKropka(o["cost"].ToString());
            if (o.ContainsKey("max_weight")) max_weight = (float)Helpers.ParserPrzecinekKropka(o["max_weight"].ToString());
            if (o.ContainsKey("free_shipping")) free_shipping = (float)Helpers.ParserPrzecinekKropka(o["free_shipping"].ToString());

            // The as-cast gives null when ranges is not a dictionary, for example an array. The
            // Ranges constructor then returns early, so ranges becomes an all-default object
            // rather than null.
            if (o.ContainsKey("ranges")) ranges = new Ranges(o["ranges"] as Dictionary<String, Object>);
        }
    }

    public class Ranges
    {
        public int weight_id { get; set; }
        public int shipping_id { get; set; }
        public double from { get; set; }
        public double to { get; set; }
        public double price { get; set; }

        /// <summary>
        /// Holds one weight band. from, to and price use the same parse-then-cast path as the money
        /// fields of Dostawa.
        /// </summary>
        public Ranges(Dictionary<String, Object> o)
        {
            if (o == null) return;
            if (o.ContainsKey("weight_id")) weight_id = Convert.ToInt32(o["weight_id"]);
            if (o.ContainsKey("shipping_id")) shipping_id = Convert.ToInt32(o["shipping_id"]);

            if (o.ContainsKey("from")) from = (Double)Helpers.ParserPrzecinekKropka(o["from"].ToString());
            if (o.ContainsKey("to")) to = (Double)Helpers.ParserPrzecinekKropka(o["to"].ToString());
            if (o.ContainsKey("price")) price = (Double)Helpers.ParserPrzecinekKropka(o["price"].ToString());
        }
    }
}
