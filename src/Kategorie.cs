/*
 * Builds store categories from string-keyed dictionaries and assembles them into a named tree.
 * Kategorie keeps only the pl_PL translation. KategorieDrzewo is built recursively from nodes that
 * carry just an id and children, and it takes each node's name from an already loaded Kategorie
 * list, so that list must be filled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShoperSklep
{
    public class Kategorie
    {
        public int category_id;
        public int root;
        public int order;

        public Dictionary<String, KategorieTranslations> translations;

        public Kategorie(Dictionary<String, Object> słownik)
        {
            if (słownik.ContainsKey("category_id")) category_id = Convert.ToInt32(słownik["category_id"]);
            if (słownik.ContainsKey("root")) root = Convert.ToInt32(słownik["root"]);
            if (słownik.ContainsKey("order")) order = Convert.ToInt32(słownik["order"]);
            // Only the pl_PL entry is read, and it must be present whenever translations exists.
            // Without the key, an empty dictionary is created so callers can enumerate
            // translations without a null check.
            if (słownik.ContainsKey("translations"))
            {
                translations = new Dictionary<string, KategorieTranslations>(1);
                Dictionary<String, Object> t = (Dictionary<String, Object>)słownik["translations"];
                translations.Add("pl_PL", new KategorieTranslations((Dictionary<String, Object>)t["pl_PL"]));
            }
            else
                translations = new Dictionary<string, KategorieTranslations>(0);
        }
    }

    public class KategorieTranslations
    {
        public Int32 translation_id;
        public Int32 category_id;
        public string name;
        public string description;
        public string seo_title;
        public string seo_description;
        public string seo_keywords;
        public int active;
        public int isdefaults;
        /// <summary>
        /// Nullable so that a translation without pres_id stays null instead of becoming 0.
        /// </summary>
        public Int32? pres_id;
        public int lang_id;
        public int items;

        public KategorieTranslations(Dictionary<String, Object> słownik)
        {
            if (słownik.ContainsKey("translation_id")) translation_id = Convert.ToInt32(słownik["translation_id"]);
            if (słownik.ContainsKey("category_id")) category_id = Convert.ToInt32(słownik["category_id"]);
            if (słownik.ContainsKey("name")) name = słownik["name"].ToString();
            if (słownik.ContainsKey("description")) description = słownik["description"].ToString();
            if (słownik.ContainsKey("seo_description")) seo_description = słownik["seo_description"].ToString();
            if (słownik.ContainsKey("seo_keywords")) seo_keywords = słownik["seo_keywords"].ToString();
            if (słownik.ContainsKey("seo_title")) seo_title = słownik["seo_title"].ToString();
            if (słownik.ContainsKey("active")) active = Convert.ToInt32(słownik["active"]);
            if (słownik.ContainsKey("isdefaults")) isdefaults = Convert.ToInt32(słownik["isdefaults"]);
            if (słownik.ContainsKey("pres_id")) pres_id = Convert.ToInt32(słownik["pres_id"]);
            if (słownik.ContainsKey("lang_id")) lang_id = Convert.ToInt32(słownik["lang_id"]);
            if (słownik.ContainsKey("items")) items = Convert.ToInt32(słownik["items"]);
        }

        /// <summary>
        /// Starts with an empty name so that reads of name never see null.
        /// </summary>
        public KategorieTranslations()
        {
            name = "";
        }
    }

    public class KategorieDrzewo
    {
        public int id;
        public string name;

        public List<KategorieDrzewo> children;


        /// <summary>
        /// The ref list is only read here. It is passed down to every child so that each node
        /// resolves its own name.
        /// </summary>
        public KategorieDrzewo(Dictionary<String, Object> słownik, ref List<Kategorie> listaKategorii)
        {
            id = Convert.ToInt32(słownik["id"]);
            // If no category has this id, or it has no translations, the lookup throws and the
            // exception is swallowed. name stays null, but the node is still kept.
            try
            {
                name = listaKategorii.FirstOrDefault(a => a.category_id == id).translations.First().Value.name;
            }
            catch { }

            // Every node needs both the id and children keys. children must be an object array of
            // dictionaries, even when it is empty.
            children = new List<KategorieDrzewo>(1000);
            Object[] dzieci = (Object[])słownik["children"];
            foreach (Object obj in dzieci)
            {
                Dictionary<String, Object> dziecko = (Dictionary<String, Object>)obj;
                children.Add(new KategorieDrzewo(dziecko, ref listaKategorii));
            }
        }
    }
}
