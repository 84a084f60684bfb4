/*
 * Turns string-keyed dictionaries into attribute groups (Atrybuty), each holding category ids and
 * nested attribute entries (AtrybutyInfo). The dictionary constructors copy only the keys that are
 * present, so a missing key leaves a number at 0 and a string or list at null.
 */
using System;
using System.Collections.Generic;

namespace ShoperSklep
{
    public class Atrybuty
    {
        public int pres_id;
        public string name;
        public int lang_id;
        public int active;
        public List<int> categories;

        public List<AtrybutyInfo> attributes;

        /// <summary>
        /// Used to build a new group for sending. categories is created up front so ids can be
        /// added straight away, while attributes stays null.
        /// </summary>
        public Atrybuty()
        {
            categories = new List<int>(1000);
        }

        /// <summary>
        /// Integers go through Convert.ToInt32, so numeric strings and boxed numbers both work; a
        /// value that cannot be converted throws.
        /// </summary>
        public Atrybuty(Dictionary<String, Object> słownik)
        {
            if (słownik.ContainsKey("pres_id")) pres_id = Convert.ToInt32(słownik["pres_id"]);
            if (słownik.ContainsKey("name")) name = słownik["name"].ToString();
            if (słownik.ContainsKey("lang_id")) lang_id = Convert.ToInt32(słownik["lang_id"]);
            if (słownik.ContainsKey("active")) active = Convert.ToInt32(słownik["active"]);
            // If the key exists but its value is not an object array, categories ends up as an
            // empty list. If the key is missing, categories stays null.
            if (słownik.ContainsKey("categories"))
            {
                categories = new List<int>(1000);
                Object obj = słownik["categories"];
                if (obj != null && obj is Object[])
                {
                    Object[] array = obj as Object[];
                    foreach (Object cat in array)
                    {
                        categories.Add(Convert.ToInt32(cat));
                    }
                }
            }
            // The value must be an object array whose elements are all string-keyed dictionaries,
            // because both casts are direct and throw on anything else.
            if (słownik.ContainsKey("attributes"))
            {
                Object[] tablica_obiektów = (Object[]) słownik["attributes"];
                attributes = new List<AtrybutyInfo>(tablica_obiektów.Length);
                foreach (Object obj in tablica_obiektów)
                {
                    attributes.Add(new AtrybutyInfo((Dictionary<String, Object>) obj));
                }
            }
        }
    }

    public class AtrybutyInfo
    {
        public int attribute_id;
        public string name;
        public string description;
        public int pres_id;
        public int order;
        public int type;
        public int active;
        public string default_;
        public List<Object> options;

        public AtrybutyInfo(Dictionary<String, Object> słownik)
        {
            if (słownik.ContainsKey("attribute_id")) attribute_id = Convert.ToInt32(słownik["attribute_id"]);
            if (słownik.ContainsKey("name")) name = słownik["name"].ToString();
            if (słownik.ContainsKey("description")) description = słownik["description"].ToString();
            if (słownik.ContainsKey("pres_id")) pres_id = Convert.ToInt32(słownik["pres_id"]);
            if (słownik.ContainsKey("order")) order = Convert.ToInt32(słownik["order"]);
            if (słownik.ContainsKey("type")) type = Convert.ToInt32(słownik["type"]);
            if (słownik.ContainsKey("active")) active = Convert.ToInt32(słownik["active"]);
            if (słownik.ContainsKey("default")) default_ = słownik["default"].ToString();
        }
    }
}
