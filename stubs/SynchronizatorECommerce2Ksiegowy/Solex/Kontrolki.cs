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
    /// Etykieta z kontrolką o szerokości CustomWidth przy prawej krawędzi; etykieta zajmuje resztę
    /// </summary>
    public abstract class KontrolkaZEtykieta<T> : UserControl where T : Control, new()
    {
        private readonly System.Windows.Forms.Label etykieta = new System.Windows.Forms.Label();
        private readonly System.Windows.Forms.ToolTip podpowiedz = new System.Windows.Forms.ToolTip();
        private string tekstPodpowiedzi = "";
        protected readonly T Pole = new T();

        protected KontrolkaZEtykieta()
        {
            etykieta.Dock = DockStyle.Fill;
            etykieta.TextAlign = ContentAlignment.MiddleLeft;
            Pole.Dock = DockStyle.Right;
            Controls.Add(etykieta);
            Controls.Add(Pole);
        }

        public string Label
        {
            get { return etykieta.Text; }
            set { etykieta.Text = value; }
        }

        public int CustomWidth
        {
            get { return Pole.Width; }
            set { Pole.Width = value; }
        }

        public string DefaultValue { get; set; }
        public DifficultyLevels.Difficulty DifficultyLevel { get; set; }
        public bool IsRequired { get; set; }

        public string ToolTip
        {
            get { return tekstPodpowiedzi; }
            set
            {
                tekstPodpowiedzi = value;
                podpowiedz.SetToolTip(Pole, value);
            }
        }
    }

    /// <summary>
    /// Etykieta z polem tekstowym
    /// </summary>
    public class CustomTextBox : KontrolkaZEtykieta<System.Windows.Forms.TextBox>
    {
        /// <summary>
        /// Tekst pola
        /// </summary>
        public string TextBox
        {
            get { return Pole.Text; }
            set { Pole.Text = value; }
        }

        public bool IsDecimal { get; set; }
        public bool IsPath { get; set; }
        public bool ZalezneOdInnejKontrolki { get; set; }

        public char PasswordChar
        {
            get { return Pole.PasswordChar; }
            set { Pole.PasswordChar = value; }
        }

        /// <summary>
        /// Najdłuższy tekst pola
        /// </summary>
        public int TextLength
        {
            get { return Pole.MaxLength; }
            set { Pole.MaxLength = value; }
        }

        /// <summary>
        /// Oznacza pole jako błędne
        /// </summary>
        public void Error()
        {
            Pole.BackColor = Color.MistyRose;
        }

        /// <summary>
        /// Zdejmuje oznaczenie błędu
        /// </summary>
        public void OK()
        {
            Pole.BackColor = SystemColors.Window;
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
    public class CustomComboBox : KontrolkaZEtykieta<ComboBox>
    {
        private string oczekujacyWpis = "";

        public CustomComboBox()
        {
            Pole.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public bool BlockVisibility { get; set; }

        public int SelectedIndex
        {
            get { return Pole.SelectedIndex; }
            set { Pole.SelectedIndex = value; }
        }

        /// <summary>
        /// Nazwa wybranego wpisu; ustawiona przed dodaniem wpisów wybiera go, gdy zostanie dodany
        /// </summary>
        public string SelectedItem
        {
            get { return Pole.SelectedItem == null ? oczekujacyWpis : Pole.SelectedItem.ToString(); }
            set
            {
                oczekujacyWpis = value;
                foreach (object wpis in Pole.Items)
                    if (wpis.ToString() == value)
                        Pole.SelectedItem = wpis;
            }
        }

        /// <summary>
        /// Dodaje wpis listy
        /// </summary>
        public void AddItem(SynchronizatorECommerce2Ksiegowy.WpisUstawienia wpis)
        {
            Pole.Items.Add(wpis);
            if (Pole.SelectedItem == null && wpis.ToString() == oczekujacyWpis)
                Pole.SelectedItem = wpis;
        }
    }
}
