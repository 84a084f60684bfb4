// Zastępstwo kontrolek Solex (DifficultyLevels, CustomTextBox, CustomComboBox) z biblioteki kontrolek
// programu-gospodarza SynchronizatorECommerce2Ksiegowy: etykieta z polem tekstowym lub listą rozwijaną.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Solex
{
    /// <summary>
    /// Poziomy trudności ustawień
    /// </summary>
    public static class DifficultyLevels
    {
        public enum Difficulty
        {
            Primary
        }
    }

    /// <summary>
    /// Etykieta z polem tekstowym
    /// </summary>
    public class CustomTextBox : UserControl
    {
        private readonly System.Windows.Forms.Label etykieta = new System.Windows.Forms.Label();
        private readonly System.Windows.Forms.TextBox pole = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.ToolTip podpowiedz = new System.Windows.Forms.ToolTip();
        private string tekstPodpowiedzi = "";

        /// <summary>
        /// Pole o szerokości CustomWidth przy prawej krawędzi, etykieta zajmuje resztę
        /// </summary>
        public CustomTextBox()
        {
            etykieta.Dock = DockStyle.Fill;
            etykieta.TextAlign = ContentAlignment.MiddleLeft;
            pole.Dock = DockStyle.Right;
            Controls.Add(etykieta);
            Controls.Add(pole);
        }

        public string Label
        {
            get { return etykieta.Text; }
            set { etykieta.Text = value; }
        }

        /// <summary>
        /// Tekst pola
        /// </summary>
        public string TextBox
        {
            get { return pole.Text; }
            set { pole.Text = value; }
        }

        public int CustomWidth
        {
            get { return pole.Width; }
            set { pole.Width = value; }
        }

        public string DefaultValue { get; set; }
        public DifficultyLevels.Difficulty DifficultyLevel { get; set; }
        public bool IsDecimal { get; set; }
        public bool IsPath { get; set; }
        public bool IsRequired { get; set; }
        public bool ZalezneOdInnejKontrolki { get; set; }

        public char PasswordChar
        {
            get { return pole.PasswordChar; }
            set { pole.PasswordChar = value; }
        }

        /// <summary>
        /// Najdłuższy tekst pola
        /// </summary>
        public int TextLength
        {
            get { return pole.MaxLength; }
            set { pole.MaxLength = value; }
        }

        public string ToolTip
        {
            get { return tekstPodpowiedzi; }
            set
            {
                tekstPodpowiedzi = value;
                podpowiedz.SetToolTip(pole, value);
            }
        }

        /// <summary>
        /// Oznacza pole jako błędne
        /// </summary>
        public void Error()
        {
            pole.BackColor = Color.MistyRose;
        }

        /// <summary>
        /// Zdejmuje oznaczenie błędu
        /// </summary>
        public void OK()
        {
            pole.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Sprawdza pole: wymagane nie może być puste, dziesiętne musi być liczbą
        /// </summary>
        public void Valitate()
        {
            decimal liczba;
            if (IsRequired && string.IsNullOrWhiteSpace(TextBox))
            {
                Error();
                throw new Exception(string.Format("Pole \"{0}\" jest wymagane", Label));
            }
            if (IsDecimal && !decimal.TryParse(TextBox.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out liczba))
            {
                Error();
                throw new Exception(string.Format("Pole \"{0}\" musi być liczbą", Label));
            }
            OK();
        }
    }

    /// <summary>
    /// Etykieta z listą rozwijaną
    /// </summary>
    public class CustomComboBox : UserControl
    {
        private readonly System.Windows.Forms.Label etykieta = new System.Windows.Forms.Label();
        private readonly ComboBox lista = new ComboBox();
        private readonly System.Windows.Forms.ToolTip podpowiedz = new System.Windows.Forms.ToolTip();
        private string tekstPodpowiedzi = "";
        private string oczekujacyWpis = "";

        /// <summary>
        /// Lista o szerokości CustomWidth przy prawej krawędzi, etykieta zajmuje resztę
        /// </summary>
        public CustomComboBox()
        {
            etykieta.Dock = DockStyle.Fill;
            etykieta.TextAlign = ContentAlignment.MiddleLeft;
            lista.DropDownStyle = ComboBoxStyle.DropDownList;
            lista.Dock = DockStyle.Right;
            Controls.Add(etykieta);
            Controls.Add(lista);
        }

        public string Label
        {
            get { return etykieta.Text; }
            set { etykieta.Text = value; }
        }

        public bool BlockVisibility { get; set; }

        public int CustomWidth
        {
            get { return lista.Width; }
            set { lista.Width = value; }
        }

        public string DefaultValue { get; set; }
        public DifficultyLevels.Difficulty DifficultyLevel { get; set; }
        public bool IsRequired { get; set; }

        public int SelectedIndex
        {
            get { return lista.SelectedIndex; }
            set { lista.SelectedIndex = value; }
        }

        /// <summary>
        /// Nazwa wybranego wpisu; ustawiona przed dodaniem wpisów wybiera go, gdy zostanie dodany
        /// </summary>
        public string SelectedItem
        {
            get { return lista.SelectedItem == null ? oczekujacyWpis : lista.SelectedItem.ToString(); }
            set
            {
                oczekujacyWpis = value;
                foreach (object wpis in lista.Items)
                    if (wpis.ToString() == value)
                        lista.SelectedItem = wpis;
            }
        }

        public string ToolTip
        {
            get { return tekstPodpowiedzi; }
            set
            {
                tekstPodpowiedzi = value;
                podpowiedz.SetToolTip(lista, value);
            }
        }

        /// <summary>
        /// Dodaje wpis listy
        /// </summary>
        public void AddItem(SynchronizatorECommerce2Ksiegowy.WpisUstawienia wpis)
        {
            lista.Items.Add(wpis);
            if (lista.SelectedItem == null && wpis.ToString() == oczekujacyWpis)
                lista.SelectedItem = wpis;
        }
    }
}
