using System;
using System.Collections.Generic;

namespace ShoperSklep
{
    /// <summary>
    /// Dane produktu z magazynu.
    /// </summary>
    public class Stock
    {
        /// <summary>
        /// Cena
        /// </summary>
        public double price;

        /// <summary>
        /// Stan magazynu
        /// </summary>
        public float stock;

        /// <summary>
        /// Informacja, czy stan magazynu jest względny
        /// </summary>
        public float stock_relative;

        /// <summary>
        /// Alarmowy stan Magazynu
        /// </summary>
        public float warn_level;

        /// <summary>
        /// Ilość sprzedanych
        /// </summary>
        public float sold;

        /// <summary>
        /// Informacja, czy sprzedane ilości są względne
        /// </summary>
        public float sold_relative;

        /// <summary>
        /// Waga
        /// </summary>
        public float weight;

        /// <summary>
        /// id stanu dostępności
        /// </summary>
        public int availability_id;

        /// <summary>
        /// id czasu dostawy
        /// </summary>
        public int delivery_id;

        /// <summary>
        /// id grafiki
        /// </summary>
        public int? gfx_id;

        /// <summary>
        /// Konstruktor Umożliwiający tworzenie obiektu z Dictionary
        /// </summary>
        /// <param name="słownik"></param>
        public Stock(Dictionary<string, object> słownik)
        {
            // A key that is missing or holds null leaves its field at the default: 0 for the
            // numeric fields, null for gfx_id. Each value goes through ToString and the helper, so
            // numbers and numeric strings from the parsed data take the same path. A null
            // dictionary throws before any field is set.
            if(słownik.ContainsKey("price")&&słownik["price"]!=null)this.price = (double)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["price"].ToString());
            // The float fields keep only about 7 significant digits. For example, 12345678.9 is
            // stored as 12345679.
            if (słownik.ContainsKey("stock")&& słownik["stock"] != null)this.stock = (float)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["stock"].ToString());
            if(słownik.ContainsKey("stock_relative")&&słownik["stock_relative"]!=null)this.stock_relative = (float)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["stock_relative"].ToString());
            if (słownik.ContainsKey("warn_level")&&słownik["warn_level"]!=null) this.warn_level = (float)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["warn_level"].ToString());
            if (słownik.ContainsKey("sold")&& słownik["sold"] != null)this.sold = (float)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["sold"].ToString());
            if (słownik.ContainsKey("sold_relative")&&słownik["sold_relative"]!=null)this.sold_relative = (float)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["sold_relative"].ToString());
            if (słownik.ContainsKey("weight")&&słownik["weight"]!=null)this.weight = (float)SynchronizatorECommerce2Ksiegowy.Helpers.ParserPrzecinekKropka(słownik["weight"].ToString());
            // Convert.ToInt32 accepts both strings and numbers. A fractional value rounds to the
            // nearest even integer, so 2.5 gives 2 and 3.5 gives 4. Text that is not a number, or
            // a value outside the int range, throws.
            if (słownik.ContainsKey("availability_id")&& słownik["availability_id"] != null) this.availability_id = Convert.ToInt32(słownik["availability_id"]);
            if (słownik.ContainsKey("delivery_id")&&słownik["delivery_id"]!=null)this.delivery_id = Convert.ToInt32(słownik["delivery_id"]);
            // gfx_id is the only nullable field. A missing image stays null here instead of
            // becoming 0.
            if (słownik.ContainsKey("gfx_id")&&słownik["gfx_id"]!=null)this.gfx_id = Convert.ToInt32(słownik["gfx_id"]);
        }

        /// <summary>
        /// Zamienia dane magazynowe na tablicę wartości pól
        /// </summary>
        /// <param name="s"></param>
        public static implicit operator object[](Stock s) => new object[] { s.price, s.stock, s.stock_relative, s.warn_level, s.sold, s.sold_relative, s.weight, s.availability_id, s.delivery_id, s.gfx_id };
    }
}
