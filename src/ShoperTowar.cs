/*
 * Turns a product map received from the shop into typed fields, and builds a small map to send
 * back. The constructor copies each known key when it is present and descends into nested maps:
 * "stock" becomes a Stock, the pl_PL entry of "translations" becomes a Translations, and each
 * element of the "images" array becomes an Images. AddStock can replace the stock later.
 * TowarDictionary combines the producer ID of a local Towar with this object's tax_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SynchronizatorECommerce2Ksiegowy;

namespace ShoperSklep
{
    /// <summary>
    /// Towar wg systemu sklepowego
    /// </summary>
    public class ShoperTowar
    {
        public int product_id;
        public int producer_id;
        public int group_id;
        public int tax_id;
        public int category_id;
        public int unit_id;
        public string add_date;
        public string edit_date;
        public double other_price;
        public string code;
        public string pkwiu;
        public Stock stock;
        public Dictionary<string, Translations> translations;
        public List<Images> images;

        public void AddStock(Stock s)
        {
            stock = s;
            
        }
        

        /// <summary>
        /// Zamienia mapę ze sklepu na towar
        /// </summary>
        public ShoperTowar(Dictionary<String, Object> o)
        {
            if (o.ContainsKey("product_id")) product_id = Convert.ToInt32(o["product_id"]);
            if (o.ContainsKey("producer_id")) producer_id = Convert.ToInt32(o["producer_id"]);
            if (o.ContainsKey("group_id")) group_id = Convert.ToInt32(o["group_id"]);
            if (o.ContainsKey("tax_id")) tax_id = Convert.ToInt32(o["tax_id"]);
            if (o.ContainsKey("category_id")) category_id = Convert.ToInt32(o["category_id"]);
            if (o.ContainsKey("unit_id")) unit_id = Convert.ToInt32(o["unit_id"]);
            if (o.ContainsKey("add_date")) add_date = o["add_date"].ToString();
            if (o.ContainsKey("edit_date")) edit_date = o["edit_date"].ToString();
            if (o.ContainsKey("other_price")) other_price = (double)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(o["other_price"].ToString());
            // Only code is trimmed, so " AB1 " is stored as "AB1"; the other strings are kept
            // exactly as received.
            if (o.ContainsKey("code")) code = o["code"].ToString().Trim();
            if (o.ContainsKey("pkwiu")) pkwiu = o["pkwiu"].ToString();
            if (o.ContainsKey("stock")) stock = new Stock((Dictionary<String, Object>)(o["stock"]));
            if (o.ContainsKey("translations"))
            {
                translations = new Dictionary<string, Translations>(1);
                var t = (Dictionary<String, Object>)(o["translations"]);
                // Only the pl_PL key is read. If the translations map lacks it, the indexer throws
                // KeyNotFoundException and the whole constructor fails.
                translations.Add("pl_PL", new Translations((Dictionary<String, Object>)(t["pl_PL"])));
            }
            if (o.ContainsKey("images"))
            {
                images = new List<Images>(o.Count);
                // images must arrive as an object[] whose elements are maps; any other shape makes
                // a cast throw InvalidCastException.
                var i = (object[])(o["images"]);
                foreach (var a in i)
                {
                    images.Add(new Images((Dictionary<String, Object>)a));
                }
            }
            
        }

        /// <summary>
        /// Zamienia towar na mapę do wysłania do sklepu
        /// </summary>
        public Dictionary<String, Object> TowarDictionary(Towar towarparam)
        {
            // tax_id comes from this object, which was filled from a shop map in the constructor;
            // producer_id comes from the Towar passed in.
            return new Dictionary<string, object>(100000)
            {
                {"producer_id",towarparam.ProducentID},
                {"tax_id",tax_id}
            };
        }

        

    }
}
