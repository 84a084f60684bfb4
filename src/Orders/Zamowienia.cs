/*
 * Typed model of one order read from the shop, with its billing and delivery addresses, pickup
 * point and ordered products. The Zamówienia constructor takes a loosely typed dictionary, turns
 * it into JSON and lets Json.NET fill this object from it. Nested objects and arrays land in
 * Billingaddress, Deliveryaddress, Shipping_Point and Towar by matching property names.
 * Sklep.PobierzZamowienia reads these objects to build the orders XML.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ShoperSklep.Orders
{
    /// <summary>
    /// Property names double as JSON keys: Json.NET matches them to the order's keys, so renaming
    /// one without a JsonProperty attribute leaves that value at its default after population.
    /// </summary>
    public class Zamówienia
    {
        public int order_id { get; set; }
        public int user_id { get; set; }
        public int client_id { get; set; }
        public int company_id { get; set; }
        public int order_code { get; set; }
        public int token { get; set; }
        public string date { get; set; }
        public int status_id { get; set; }
        public int tax_free { get; set; }
        public int payment_id { get; set; }
        public string email { get; set; }
        public int source { get; set; }
        public string additional1 { get; set; }
        public string additional2 { get; set; }
        public string additional3 { get; set; }
        public int shipping_id { get; set; }
        /// <summary>
        /// Treated as the gross shipping price. PobierzZamowienia derives the net from it with
        /// shipping_vat_value, e.g. 12.30 at rate 23 gives 10.00.
        /// </summary>
        public decimal shipping_cost { get; set; }
        public int shipping_vat { get; set; }
        /// <summary>
        /// Whole-number rate in percent. Because it is an int, it must be divided by 100m, not 100,
        /// or integer division turns 23 into 0.
        /// </summary>
        public int shipping_vat_value { get; set; }
        public decimal discount { get; set; }
        public decimal charge { get; set; }
        /// <summary>
        /// Written unchanged as the order's gross total; the net total is recomputed from the
        /// products and shipping instead.
        /// </summary>
        public decimal sum { get; set; }
        public string notes { get; set; }
        public int paid { get; set; }
        public int deleted { get; set; }
        public string archive_date { get; set; }
        public string billing_equals_shipping_address { get; set; }
        public string formatted_total { get; set; }
        public Shipping_Point shipping_point { get; set; }
        /// <summary>
        /// May be null, in which case the delivery address block of the orders XML is left out.
        /// </summary>
        public Deliveryaddress deliveryAddress { get; set; }

        public IEnumerable<KeyValuePair<string, string>> payment_provider_form { get; set; }
        public Towar[] products { get; set; }
        /// <summary>
        /// Must be present: PobierzZamowienia reads its fields for every order without checking for
        /// null.
        /// </summary>
        public Billingaddress billingAddress { get; set; }

        /// <summary>
        /// Wypełnia zamówienie (z produktami i adresami) ze słownika odpowiedzi sklepu
        /// </summary>
        public Zamówienia(Dictionary<string, object> słownik)
        {
            // Serializing the dictionary and then populating this instance lets Json.NET convert
            // nested dictionaries and lists into the typed properties. Keys with no matching
            // property are ignored, while a value that cannot be converted to its property's type
            // throws.
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(słownik), this);
        }

    }

    public class Billingaddress
    {
        public int client_address_id { get; set; }
        public int client_id { get; set; }
        public int company_id { get; set; }
        public string type { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string company { get; set; }
        public string tax_id { get; set; }
        public string street1 { get; set; }
        public string street2 { get; set; }
        public string postcode { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string phone { get; set; }


    }

    public class Towar
    {
        public int order_product_id { get; set; }
        public int order_id { get; set; }
        public int type { get; set; }
        /// <summary>
        /// Maps the JSON key set_type onto a property whose name ends in an underscore.
        /// </summary>
        [JsonProperty("set_type")]
        public int set_type_ { get; set; }
        public int product_id { get; set; }
        public int category_id { get; set; }
        public int related_id { get; set; }
        public string related_type { get; set; }
        public int option_id { get; set; }
        public int option_id1 { get; set; }
        public int option_id2 { get; set; }
        public int option_id3 { get; set; }
        public int option_id4 { get; set; }
        public int parent_id { get; set; }
        public string parent_type { get; set; }
        public string item_type { get; set; }
        public string code { get; set; }
        public string gtin { get; set; }
        public string name { get; set; }
        public string page_link { get; set; }
        /// <summary>
        /// Percent values used by PobierzZamowienia: tax_value 23 divides the gross by 1.23, and
        /// discount_perc 10 removes a tenth of price.
        /// </summary>
        public decimal tax_value { get; set; }
        public int tax_id { get; set; }
        public int quantity { get; set; }
        public decimal price { get; set; }
        public decimal discount_perc { get; set; }
        public decimal discount_value { get; set; }
        public int currency_id { get; set; }
        public decimal promotion { get; set; }
        public decimal promotion_level { get; set; }
        public decimal promotion_wholesale { get; set; }
        public int unit_id { get; set; }
        public int delivery_id { get; set; }
        public string traceNumber { get; set; }
        public string size_id { get; set; }
        public string stat { get; set; }
        /// <summary>
        /// Kept as dynamic so that option entries of any shape in the JSON can be held without a
        /// fixed type.
        /// </summary>
        public IEnumerable<dynamic> selected_options { get; set; }
        public IEnumerable<dynamic> informations { get; set; }
    }

    public class Deliveryaddress
    {
        public int address_id { get; set; }
        public int client_id { get; set; }
        public int company_id { get; set; }
        public string name { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string company { get; set; }
        public string street1 { get; set; }
        public string street2 { get; set; }
        public string postcode { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string phone { get; set; }

    }

    public class Shipping_Point
    {
        public object[] access_point_type { get; set; }
        public string access_point_backlink { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string street { get; set; }
        public string city { get; set; }
        public string url { get; set; }
        public string point_type { get; set; }
        public string post_code { get; set; }
        public long external_id { get; set; }
    }

}
