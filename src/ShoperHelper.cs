/*
 * Keeps store categories in step with product groups. The shop's category tree is flattened into a
 * dictionary from paths such as "A / B" to ids. DodajBrakujaceKategorie creates missing levels
 * through ShoperLib.addCategory and records them in that dictionary. ZnajdźKategorie resolves a
 * group string to the deepest known id and its leaf name, and DodajBrakujaceKategorieAtrybutów
 * groups products by that name and saves the groups. All of them depend on the " / " key format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SynchronizatorECommerce2Ksiegowy;

namespace ShoperSklep
{
    public static class ShoperHelper
    {
        /// <summary>
        /// Joins ids with commas: [3, 7, 9] gives "3,7,9", and an empty list gives an empty string.
        /// </summary>
        public static String StringZListy(List<Int32> lista)
        {
            String val = "";
            foreach (Int32 i in lista)
                val += i.ToString() + ",";
            return val.TrimEnd(new Char[] { ',' });
        }

        /// <summary>
        /// TrimEnd removes every trailing comma, so trailing empty strings vanish too: ["a", "",
        /// ""] gives "a".
        /// </summary>
        public static String StringZListy(List<String> lista)
        {
            String val = "";
            foreach (String i in lista)
                val += i + ",";
            return val.TrimEnd(new Char[] { ',' });
        }

        /// <summary>
        /// Zwraca id kategorii WYZEJ w razie nieznalezienia
        /// </summary>
        /// <param name="drzewoKategorii">drzewo kategorii ze sklepu</param>
        /// <param name="dodaneKategorie">lista dodanych kategorii</param>
        /// <param name="kategorie">string zawierajacy wszystkie kategorie produktu</param>
        public static Int32 ZnajdźKategorie(List<KategorieDrzewo> drzewoKategorii, Dictionary<String, Int32> dodaneKategorie, String kategorie, out String nazwaKategorii)
        {
            String znalezionaNazwa = "";
            Char separator = '/';

            if (String.IsNullOrEmpty(kategorie))
            {
                nazwaKategorii = "";
                return 0;
            }

            // Each ';'-separated path is rebuilt as "A / B / C" to match the dictionary keys, then
            // shortened one level at a time from the end. The first key found wins, so a path with
            // an unknown leaf falls back to its deepest known ancestor.
            foreach (String kategoria in kategorie.Split(';'))
            {
                String sciezka = kategoria.Replace("\\", "/");
                String[] podzielonekategorie = sciezka.Split('/');
                String dopasowanie = "";
                foreach (String poziom in podzielonekategorie)
                {
                    dopasowanie += String.IsNullOrEmpty(dopasowanie) ? poziom.Trim() :
                     " / " + poziom.Trim();
                }

                foreach (String poziom in podzielonekategorie.Reverse())
                {
                    if (dodaneKategorie.ContainsKey(dopasowanie))
                    {
                        nazwaKategorii = dopasowanie.Split('/').Last().Trim();
                        return dodaneKategorie[dopasowanie];
                    }

                    // Trace for "A/B/C" when only "A / B" is known: "A / B / C" misses, and
                    // cutting " / C" leaves "A / B", which matches. At the top level the cut is
                    // longer than the string, so Math.Max clamps the result to an empty string.
                    dopasowanie = dopasowanie.Remove(Math.Max(0, dopasowanie.Length - (" / " + poziom.Trim()).Length));
                }
            }

            // Reached only when no path matched. The last path is then walked through the tree by
            // name, and any failure, such as an unknown first segment, is swallowed, giving 0 and
            // an empty name.
            Int32 aktualneIDkategorii = 0;

            try
            {
                if (kategorie.Contains(@"\"))
                    separator = '\\';

                String[] podzielonekategorie = kategorie.Split(';').Last().Split(separator);

                KategorieDrzewo pierwszy = drzewoKategorii.FirstOrDefault(a => a.name == podzielonekategorie.First().Trim());

                aktualneIDkategorii = pierwszy.id;
                znalezionaNazwa = pierwszy.name;
                // The walk covers the first segment again. A segment with no matching child is
                // passed over, and the next one is tried against the same node.
                foreach (String kategoria in podzielonekategorie)
                {
                    // When the root's id is 0, no child can match.
                    KategorieDrzewo item = pierwszy.children.FirstOrDefault(a => aktualneIDkategorii != 0 && a.name == kategoria.Trim());
                    if (item != null)
                    {
                        aktualneIDkategorii = item.id;
                        znalezionaNazwa = item.name;
                        pierwszy = item;
                    }
                }
            }
            catch
            {
            }
            nazwaKategorii = znalezionaNazwa;
            return aktualneIDkategorii;
        }

        public static void DodajBrakujaceKategorieAtrybutów(Dictionary<String, Int32> dodaneKategorie, List<KategorieDrzewo> drzewoKategorii, List<Towar> towary, String kluczsesji)
        {
            List<Atrybuty> listaAtrybutów = new List<Atrybuty>(1000);

            // Products whose groups resolve to the same leaf name share one Atrybuty entry, even
            // under different parents, and that entry collects every distinct category id.
            foreach (Towar towar in towary)
            {
                String nazwaKategorii;
                Int32 idKategorii = ZnajdźKategorie(drzewoKategorii, dodaneKategorie, towar.NazwaGrupy, out nazwaKategorii);
                Atrybuty istniejący = listaAtrybutów.FirstOrDefault(a => a.name == nazwaKategorii);
                if (istniejący != null)
                {
                    if (!istniejący.categories.Contains(idKategorii))
                        istniejący.categories.Add(idKategorii);
                }
                else
                {
                    // A new group is opened only for a resolved id and a non-empty name, so an
                    // unmatched product adds nothing.
                    if (idKategorii > 0 && !String.IsNullOrEmpty(nazwaKategorii))
                    {
                        Atrybuty nowy = new Atrybuty();
                        nowy.lang_id = 1;
                        nowy.name = nazwaKategorii;
                        nowy.categories.Add(idKategorii);
                        nowy.active = 1;
                        listaAtrybutów.Add(nowy);
                    }
                }
            }

            ShoperLib.saveAttributeCategories(kluczsesji, listaAtrybutów);
        }

        /// <summary>
        /// Flattens every root into path keys. For a root A (1) with a child B (2), the result is
        /// {"A": 1, "A / B": 2}. When two nodes produce the same path, the first one seen keeps its
        /// id.
        /// </summary>
        public static Dictionary<String, Int32> StworzNormalnaListeZKategoriami(List<KategorieDrzewo> drzewo)
        {
            Dictionary<String, Int32> słownik = new Dictionary<string, int>(10000);
            foreach (KategorieDrzewo item in drzewo)
            {
                Dictionary<String, Int32> lista = PobierzKategorieZDrzewa(item, "");
                foreach (KeyValuePair<String, Int32> x in lista)
                {
                    if (!słownik.ContainsKey(x.Key))
                        słownik.Add(x.Key, x.Value);
                }
            }
            return słownik;
        }

        private static Dictionary<String, Int32> PobierzKategorieZDrzewa(KategorieDrzewo drzewo, String nazwaPoprzednich)
        {
            String nazwaD = (String.IsNullOrEmpty(nazwaPoprzednich) ? "" : nazwaPoprzednich + " / ") + drzewo.name;

            Dictionary<String, Int32> słownik = new Dictionary<string, int>(10000);
            słownik.Add(nazwaD, drzewo.id);

            if (drzewo.children != null && drzewo.children.Count > 0)
            {
                foreach (KategorieDrzewo dziecko in drzewo.children)
                {
                    Dictionary<String, Int32> lista = PobierzKategorieZDrzewa(dziecko, nazwaD);
                    foreach (KeyValuePair<String, Int32> x in lista)
                    {
                        if (!słownik.ContainsKey(x.Key))
                            słownik.Add(x.Key, x.Value);
                    }
                }
            }

            return słownik;
        }

        /// <summary>
        /// Changes and returns the same dictionary it is given, so later ZnajdźKategorie calls see
        /// the newly created categories.
        /// </summary>
        public static Dictionary<String, Int32> DodajBrakujaceKategorie(Dictionary<String, Int32> listaDodanychKategorii, List<KategorieDrzewo> drzewoKategorii, List<Towar> towary, String kluczsesji)
        {

            Log.Tip("Synchronizowanie kategorii");

            Int32 i = 0;
            Log.StatusMax(towary.Count);
            foreach (Towar towar in towary)
            {
                // Products with a zero gross price are skipped, but they still advance the
                // progress counter so it reaches the maximum set above.
                if (towar.CenaBrutto == 0)
                {
                    Log.StatusPerformStep(++i);
                    continue;
                }
                List<String> listaKategorii = towar.NazwaGrupy.Split(';').ToList();
                foreach (String wpis in listaKategorii)
                {
                    if (String.IsNullOrEmpty(wpis))
                        continue;

                    // Backslashes become slashes first, so splitting and keys use '/'.
                    String linia = wpis.Replace("\\", "/");

                    String sklejone = "";
                    String preSklejone = "";
                    var separator = '/';

                    if (linia.Contains(@"\"))
                        separator = '\\';
                    String[] podzielonekategorie = linia.Split(separator);

                    for (int it = 0; it < podzielonekategorie.Length; it++)
                    {

                        if (String.IsNullOrEmpty(podzielonekategorie[it].Trim()))
                            continue;

                        sklejone += String.IsNullOrEmpty(sklejone) ?
                            podzielonekategorie[it].Trim() : " " + separator + " " + podzielonekategorie[it].Trim();

                        Int32 id = 0;

                        // id is the parent's id when the previous prefix is a known key, and 0
                        // otherwise.
                        if (listaDodanychKategorii.ContainsKey(preSklejone))
                            id = listaDodanychKategorii[preSklejone];

                        // A level is created only at the top or directly under a known parent. If
                        // adding a level fails, its path is never recorded, so no deeper level of
                        // that entry is added. Trace for "A/B" when only "A" is known: A is found
                        // and skipped, then B is added under A's id and stored as "A / B".
                        if (String.IsNullOrEmpty(preSklejone) || listaDodanychKategorii.ContainsKey(preSklejone) && !listaDodanychKategorii.ContainsKey(sklejone))
                        {
                            if (listaDodanychKategorii.ContainsKey(sklejone))
                            {
                                preSklejone = sklejone;
                                continue;
                            }

                            //istniejacej - nie znaleziono
                            Int32 response = ShoperLib.addCategory(kluczsesji, podzielonekategorie[it].Trim(), "", 1, "", "", "", id, it);
                            // Only a non-negative response is treated as a new id and recorded
                            // under the full path.
                            if (response > -1)
                            {
                                Log.Tip(String.Format("Dodano kagorię {0} o id {1}", podzielonekategorie[it], response), true);
                                listaDodanychKategorii.Add(sklejone, response);
                            }
                        }
                        preSklejone = sklejone;
                    }

                }
                Log.StatusPerformStep(++i);
            }
            return listaDodanychKategorii;
        }
    }
}
