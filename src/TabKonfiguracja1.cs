/*
 * A settings tab for the shop connection. It gathers the shop address, login and password,
 * shipping defaults and extra options, and validates them when the host runs its test. The
 * constructor fills the delivery-time and unit lists from ShoperLib only when Konfiguracja already
 * holds a login, password and address and a Sklep yields a session key; errors there are logged,
 * not thrown. TestujCechyIPola checks the address format, then every CustomTextBox in the control
 * tree, then writes the three connection values into Konfiguracja and tries a login through
 * Zaloguj, which the delete-photos button also uses.
 */
using System;
using System.Linq;

namespace ShoperSklep
{
   public class TabKonfiguracja1 : System.Windows.Forms.UserControl, SynchronizatorECommerce2Ksiegowy.ITabTest
{
    #region field
        /// <summary>
        /// Set and returned by the two NazwaProvidera overloads; it stays null until the setter
        /// runs.
        /// </summary>
        private string provider;

        /// <summary>
        /// Kontrolka przechowująca adres sklepu- ustawienie sklepowe
        /// </summary>
        private Solex.CustomTextBox ShoperSklep_AdresSklepu;

        /// <summary>
        /// Kontrolka przechowująca hasło do połączenia z FTP- ustawienie logowania
        /// </summary>
        private Solex.CustomTextBox ShoperSklep_FTPHaslo;

        /// <summary>
        /// Kontrolka przechowująca login do połączenia z FTP- ustawienie logowania
        /// </summary>
        private Solex.CustomTextBox ShoperSklep_FTPLogin;

        private System.Windows.Forms.RichTextBox richTextBox1;

        /// <summary>
        /// Usuwa wszystkie zdjęcia towarów ze sklepu
        /// </summary>
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// Synchronizuj tylko stany <c>true</c> synchronizow tylko stany.
        /// </summary>
        private System.Windows.Forms.CheckBox ShoperSklep_SynchronizujTylkoStany;
        /// <summary>
        /// Contains the address, login and password boxes, which TestowanieWszystkichKontrolek
        /// reaches by recursing into this group.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox Shoper_OpcjeWysylki;

        /// <summary>
        /// Domyślna jednostka miary
        /// </summary>
        private Solex.CustomComboBox ShoperSklep_DomyslnaJednostkaMiary;

        /// <summary>
        /// Domyślny czas dostawy
        /// </summary>
        private Solex.CustomComboBox ShoperSklep_DomyslnyCzasDostawy;

        /// <summary>
        /// Łaczy krotki opis do długiego
        /// </summary>
        private System.Windows.Forms.CheckBox ShoperSklep_LaczOpisy;

        /// <summary>
        /// Domyślna waga(gdy 0)
        /// </summary>
        private Solex.CustomTextBox ShoperSklep_DomyslnaWaga;

        private System.Windows.Forms.GroupBox groupBox3;

        /// <summary>
        /// Prefix dla zamowień ściągniętych ze sklepu
        /// </summary>
        private Solex.CustomTextBox Shoper_SymbolSklepu;

        /// <summary>
        /// Usuwanie ze sklepu zdjęć, których nie ma lokalnie
        /// </summary>
        private System.Windows.Forms.CheckBox Shoper_UsuwajZdjecia;

        private System.ComponentModel.IContainer components = null;
        #endregion
        

        #region constructor
        /// <summary>
        /// Ustawienia ShoperLib
        /// </summary>
        public TabKonfiguracja1()
        {
            // Must run first, because the combo boxes filled below are created here.
            InitializeComponent();
           
            // A Sklep is built here only to read its KluczSesji; the condition below skips both
            // lists when that key is null or empty.
            var shop = new Sklep();
            try
            {
                if (!string.IsNullOrEmpty(SynchronizatorECommerce2Ksiegowy.Konfiguracja.LoginFTP) && !string.IsNullOrEmpty(SynchronizatorECommerce2Ksiegowy.Konfiguracja.HasloFTP) && !string.IsNullOrEmpty(SynchronizatorECommerce2Ksiegowy.Konfiguracja.AdresSklepu)&&!string.IsNullOrEmpty(shop.KluczSesji))
                {
                    var czasyDostawy=ShoperLib.getDeliveryList(shop.KluczSesji);
                    // A "brak" entry with value "0" is placed ahead of the shop's delivery times
                    // to give a no-choice option; the unit list gets no such entry.
                    ShoperSklep_DomyslnyCzasDostawy.AddItem(new SynchronizatorECommerce2Ksiegowy.WpisUstawienia("brak","0"));
                    foreach (var a in czasyDostawy)
                        ShoperSklep_DomyslnyCzasDostawy.AddItem(new SynchronizatorECommerce2Ksiegowy.WpisUstawienia(a.Key,a.Value));
                    var jednostki=ShoperLib.getUnits(shop.KluczSesji);
                    foreach (var a in jednostki)
                        ShoperSklep_DomyslnaJednostkaMiary.AddItem(new SynchronizatorECommerce2Ksiegowy.WpisUstawienia(a.Key,a.Value));
                }
            }
            catch (Exception ex)
            {
                // A failure while fetching is only logged, so the tab still opens with whatever
                // entries were added before the error.
                SynchronizatorECommerce2Ksiegowy.Log.Error(ex.Message, ex);
            }
        }
        #endregion

        /// <summary>
        /// Przeładowuje kontrolki użytkownika.
        /// </summary>
        public void PrzeładujFormatke()
        {
        }

        /// <summary>
        /// Testuje cechy i pola w zakładce ShoperSklep.
        /// </summary>
        /// <param name="testowanie">Klasa opisująca stan testowania.</param>
        public bool TestujCechyIPola(SynchronizatorECommerce2Ksiegowy.Testowanie testowanie)
        {
            testowanie.Status="Testowanie ustawień sklepowych";
            if (!ShoperSklep_AdresSklepu.TextBox.Contains("http://"))
            {
                testowanie.Log = "Adres sklepu nie zawiera przedrostka http://";
                ShoperSklep_AdresSklepu.Error();
                return false;
            }
            else if (ShoperSklep_AdresSklepu.TextBox[ShoperSklep_AdresSklepu.TextBox.Length - 1] != '/')
            {
                testowanie.Log = "Adres sklepu musi być zakończony przyrostkiem / ";
                ShoperSklep_AdresSklepu.Error();
                return false;
            }
            else
            {
                ShoperSklep_AdresSklepu.OK();
                // Every nested CustomTextBox is validated only after the address passes. A false
                // result skips the login and falls through to the final return false.
                if (TestowanieWszystkichKontrolek(testowanie, Controls))
                {
                    testowanie.Log = "Wymagane ustawienia sklepowe...OK";
                    testowanie.Status="Testowanie ustawień serwera FTP";
                    // The global Konfiguracja values are overwritten before the login attempt, so
                    // they keep the entered values even if the login then fails.
                    SynchronizatorECommerce2Ksiegowy.Konfiguracja.HasloFTP = ShoperSklep_FTPHaslo.TextBox;
                    SynchronizatorECommerce2Ksiegowy.Konfiguracja.LoginFTP = ShoperSklep_FTPLogin.TextBox;
                    SynchronizatorECommerce2Ksiegowy.Konfiguracja.AdresSklepu = ShoperSklep_AdresSklepu.TextBox;
                    try
                    {
                        
                        testowanie.Log = "Łączenie ze sklepem...";
                        // The session key is discarded here; the call only proves that a key can
                        // be obtained, and any exception message becomes the log entry.
                        Zaloguj();
                        testowanie.Log = "Logowanie do sklepu...OK";
                    }
                    catch (Exception ex)
                    {
                        testowanie.Log = ex.Message;
                        return false;
                    }

                    return true;
                }
                
            }
            return false;
        }

        /// <summary>
        /// Testowanie wszystkichs kontrolek (czy nie są puste)
        /// </summary>
        private bool TestowanieWszystkichKontrolek(SynchronizatorECommerce2Ksiegowy.Testowanie testowanie, System.Windows.Forms.Control.ControlCollection controlCollection)
        {
            // The walk is depth-first. CustomTextBox controls are validated directly and other
            // controls with children are searched. An exception from a check stops the walk, and
            // its message goes to the log.
            foreach (System.Windows.Forms.Control ctrl in controlCollection)
            {
                try
                {
                    if (ctrl is Solex.CustomTextBox)
                        ((Solex.CustomTextBox)ctrl).Valitate();
                    else
                        if (ctrl.HasChildren)
                        {
                            if (!TestowanieWszystkichKontrolek(testowanie, ctrl.Controls))
                            {
                                // Fail runs once for each enclosing level that the false result
                                // passes through. A failing box placed directly on the tab
                                // triggers none; one inside groupBox1 triggers one.
                                testowanie.Fail();
                                return false;
                            }
                        }
                }
                catch (Exception ex)
                {
                    
                    testowanie.Log=ex.Message;
                    return false;
                }
                
            }
            return true;
        }

        /// <summary>
        /// Zapisuje dodatkowe ustawienia ustawienia
        /// </summary>
        public void ZapiszDodatkoweUstawienia()
        {
            // Returns at once, as WczytajDodatkoweUstawienia does; neither method reads or writes
            // any control.
            return;
        }

        /// <summary>
        /// Załadowywuje dodatkowe ustawienia.
        /// </summary>
        public void WczytajDodatkoweUstawienia()
        {
            return;
        }
        /// <summary>
        /// Nazwa dostawcy
        /// </summary>
        public string NazwaProvidera()
        {
            return provider;
        }

        /// <summary>
        /// Nazwa dostawcy
        /// </summary>
        /// <param name="nazwa">wartość nazwy</param>
        public void NazwaProvidera(string nazwa)
        {
            provider = nazwa;
        }

        /// <summary>
        /// Loguje do sklepu loginem i hasłem z zakładki; zgłasza wyjątek, gdy sklep nie da klucza sesji
        /// </summary>
        private string Zaloguj()
        {
            // The shop login takes the values of the boxes labelled for FTP. A null or empty
            // session key is turned into an exception, so callers only need to catch exceptions.
            var kluczSesji = ShoperLib.login(ShoperSklep_FTPLogin.TextBox, ShoperSklep_FTPHaslo.TextBox);
            if(string.IsNullOrEmpty(kluczSesji))
                throw new Exception("Nie udało się połączyć ze sklepem");
            return kluczSesji;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Logs in again and passes the new session key to deleteAllPhotos. A login or
                // deletion failure is only logged, with no message shown to the user.
                ShoperLib.deleteAllPhotos(Zaloguj());
            }
            catch (Exception ex)
            {
                SynchronizatorECommerce2Ksiegowy.Log.Error(ex.Message, ex);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only during explicit disposal, while base cleanup runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShoperSklep.TabKonfiguracja1));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.ShoperSklep_SynchronizujTylkoStany = new System.Windows.Forms.CheckBox();
            this.ShoperSklep_AdresSklepu = new Solex.CustomTextBox();
            this.ShoperSklep_FTPHaslo = new Solex.CustomTextBox();
            this.ShoperSklep_FTPLogin = new Solex.CustomTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Shoper_OpcjeWysylki = new System.Windows.Forms.GroupBox();
            this.ShoperSklep_DomyslnaWaga = new Solex.CustomTextBox();
            this.ShoperSklep_LaczOpisy = new System.Windows.Forms.CheckBox();
            this.ShoperSklep_DomyslnyCzasDostawy = new Solex.CustomComboBox();
            this.ShoperSklep_DomyslnaJednostkaMiary = new Solex.CustomComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.Shoper_SymbolSklepu = new Solex.CustomTextBox();
            this.Shoper_UsuwajZdjecia = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.Shoper_OpcjeWysylki.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.Enabled = false;
            this.richTextBox1.Location = new System.Drawing.Point(3, 243);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(789, 109);
            this.richTextBox1.TabIndex = 5;
            this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
            // 
            // ShoperSklep_SynchronizujTylkoStany
            // 
            this.ShoperSklep_SynchronizujTylkoStany.AutoSize = true;
            this.ShoperSklep_SynchronizujTylkoStany.Location = new System.Drawing.Point(331, 19);
            this.ShoperSklep_SynchronizujTylkoStany.Name = "ShoperSklep_SynchronizujTylkoStany";
            this.ShoperSklep_SynchronizujTylkoStany.Size = new System.Drawing.Size(186, 17);
            this.ShoperSklep_SynchronizujTylkoStany.TabIndex = 6;
            this.ShoperSklep_SynchronizujTylkoStany.Text = "Synchronizuj tylko stany (bez cen)";
            this.ShoperSklep_SynchronizujTylkoStany.UseVisualStyleBackColor = true;
            // 
            // ShoperSklep_AdresSklepu
            // 
            this.ShoperSklep_AdresSklepu.AutoScroll = true;
            this.ShoperSklep_AdresSklepu.CustomWidth = 300;
            this.ShoperSklep_AdresSklepu.DefaultValue = "";
            this.ShoperSklep_AdresSklepu.DifficultyLevel = Solex.DifficultyLevels.Difficulty.Primary;
            this.ShoperSklep_AdresSklepu.IsDecimal = false;
            this.ShoperSklep_AdresSklepu.IsPath = false;
            this.ShoperSklep_AdresSklepu.IsRequired = true;
            this.ShoperSklep_AdresSklepu.Label = "Adres sklepu";
            this.ShoperSklep_AdresSklepu.Location = new System.Drawing.Point(6, 19);
            this.ShoperSklep_AdresSklepu.MinimumSize = new System.Drawing.Size(90, 0);
            this.ShoperSklep_AdresSklepu.Name = "ShoperSklep_AdresSklepu";
            this.ShoperSklep_AdresSklepu.PasswordChar = '\0';
            this.ShoperSklep_AdresSklepu.Size = new System.Drawing.Size(378, 23);
            this.ShoperSklep_AdresSklepu.TabIndex = 4;
            this.ShoperSklep_AdresSklepu.TextBox = "";
            this.ShoperSklep_AdresSklepu.TextLength = 100;
            this.ShoperSklep_AdresSklepu.ToolTip = "";
            this.ShoperSklep_AdresSklepu.ZalezneOdInnejKontrolki = true;
            // 
            // ShoperSklep_FTPHaslo
            // 
            this.ShoperSklep_FTPHaslo.AutoScroll = true;
            this.ShoperSklep_FTPHaslo.CustomWidth = 140;
            this.ShoperSklep_FTPHaslo.DefaultValue = "";
            this.ShoperSklep_FTPHaslo.DifficultyLevel = Solex.DifficultyLevels.Difficulty.Primary;
            this.ShoperSklep_FTPHaslo.IsDecimal = false;
            this.ShoperSklep_FTPHaslo.IsPath = false;
            this.ShoperSklep_FTPHaslo.IsRequired = false;
            this.ShoperSklep_FTPHaslo.Label = "Hasło";
            this.ShoperSklep_FTPHaslo.Location = new System.Drawing.Point(580, 19);
            this.ShoperSklep_FTPHaslo.MinimumSize = new System.Drawing.Size(90, 0);
            this.ShoperSklep_FTPHaslo.Name = "ShoperSklep_FTPHaslo";
            this.ShoperSklep_FTPHaslo.PasswordChar = '*';
            this.ShoperSklep_FTPHaslo.Size = new System.Drawing.Size(187, 23);
            this.ShoperSklep_FTPHaslo.TabIndex = 3;
            this.ShoperSklep_FTPHaslo.TextBox = "";
            this.ShoperSklep_FTPHaslo.TextLength = 100;
            this.ShoperSklep_FTPHaslo.ToolTip = "";
            this.ShoperSklep_FTPHaslo.ZalezneOdInnejKontrolki = true;
            // 
            // ShoperSklep_FTPLogin
            // 
            this.ShoperSklep_FTPLogin.AutoScroll = true;
            this.ShoperSklep_FTPLogin.CustomWidth = 140;
            this.ShoperSklep_FTPLogin.DefaultValue = "";
            this.ShoperSklep_FTPLogin.DifficultyLevel = Solex.DifficultyLevels.Difficulty.Primary;
            this.ShoperSklep_FTPLogin.IsDecimal = false;
            this.ShoperSklep_FTPLogin.IsPath = false;
            this.ShoperSklep_FTPLogin.IsRequired = false;
            this.ShoperSklep_FTPLogin.Label = "Login";
            this.ShoperSklep_FTPLogin.Location = new System.Drawing.Point(390, 19);
            this.ShoperSklep_FTPLogin.MinimumSize = new System.Drawing.Size(90, 0);
            this.ShoperSklep_FTPLogin.Name = "ShoperSklep_FTPLogin";
            this.ShoperSklep_FTPLogin.PasswordChar = '\0';
            this.ShoperSklep_FTPLogin.Size = new System.Drawing.Size(183, 23);
            this.ShoperSklep_FTPLogin.TabIndex = 2;
            this.ShoperSklep_FTPLogin.TextBox = "";
            this.ShoperSklep_FTPLogin.TextLength = 100;
            this.ShoperSklep_FTPLogin.ToolTip = "";
            this.ShoperSklep_FTPLogin.ZalezneOdInnejKontrolki = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.ShoperSklep_AdresSklepu);
            this.groupBox1.Controls.Add(this.ShoperSklep_FTPLogin);
            this.groupBox1.Controls.Add(this.ShoperSklep_FTPHaslo);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(789, 59);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Opcje połączenia";
            // 
            // Shoper_OpcjeWysylki
            // 
            this.Shoper_OpcjeWysylki.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Shoper_OpcjeWysylki.Controls.Add(this.ShoperSklep_DomyslnaWaga);
            this.Shoper_OpcjeWysylki.Controls.Add(this.ShoperSklep_LaczOpisy);
            this.Shoper_OpcjeWysylki.Controls.Add(this.ShoperSklep_DomyslnyCzasDostawy);
            this.Shoper_OpcjeWysylki.Controls.Add(this.ShoperSklep_DomyslnaJednostkaMiary);
            this.Shoper_OpcjeWysylki.Controls.Add(this.ShoperSklep_SynchronizujTylkoStany);
            this.Shoper_OpcjeWysylki.Location = new System.Drawing.Point(0, 69);
            this.Shoper_OpcjeWysylki.Name = "Shoper_OpcjeWysylki";
            this.Shoper_OpcjeWysylki.Size = new System.Drawing.Size(792, 100);
            this.Shoper_OpcjeWysylki.TabIndex = 8;
            this.Shoper_OpcjeWysylki.TabStop = false;
            this.Shoper_OpcjeWysylki.Text = "Opcje wysyłki towarów";
            // 
            // ShoperSklep_DomyslnaWaga
            // 
            this.ShoperSklep_DomyslnaWaga.CustomWidth = 90;
            this.ShoperSklep_DomyslnaWaga.DefaultValue = "0";
            this.ShoperSklep_DomyslnaWaga.DifficultyLevel = Solex.DifficultyLevels.Difficulty.Primary;
            this.ShoperSklep_DomyslnaWaga.IsDecimal = true;
            this.ShoperSklep_DomyslnaWaga.IsPath = false;
            this.ShoperSklep_DomyslnaWaga.IsRequired = false;
            this.ShoperSklep_DomyslnaWaga.Label = "Domyślna waga";
            this.ShoperSklep_DomyslnaWaga.Location = new System.Drawing.Point(549, 19);
            this.ShoperSklep_DomyslnaWaga.MinimumSize = new System.Drawing.Size(220, 26);
            this.ShoperSklep_DomyslnaWaga.Name = "ShoperSklep_DomyslnaWaga";
            this.ShoperSklep_DomyslnaWaga.PasswordChar = '\0';
            this.ShoperSklep_DomyslnaWaga.Size = new System.Drawing.Size(221, 26);
            this.ShoperSklep_DomyslnaWaga.TabIndex = 10;
            this.ShoperSklep_DomyslnaWaga.TextBox = "0";
            this.ShoperSklep_DomyslnaWaga.TextLength = 100;
            this.ShoperSklep_DomyslnaWaga.ToolTip = "Domyślna waga jaka będzie wstawiana jeśli waga towaru będzie równa 0";
            this.ShoperSklep_DomyslnaWaga.ZalezneOdInnejKontrolki = false;
            // 
            // ShoperSklep_LaczOpisy
            // 
            this.ShoperSklep_LaczOpisy.AutoSize = true;
            this.ShoperSklep_LaczOpisy.Location = new System.Drawing.Point(331, 51);
            this.ShoperSklep_LaczOpisy.Name = "ShoperSklep_LaczOpisy";
            this.ShoperSklep_LaczOpisy.Size = new System.Drawing.Size(165, 17);
            this.ShoperSklep_LaczOpisy.TabIndex = 9;
            this.ShoperSklep_LaczOpisy.Text = "Dodaj krótki opis do długiego";
            this.ShoperSklep_LaczOpisy.UseVisualStyleBackColor = true;
            // 
            // ShoperSklep_DomyslnyCzasDostawy
            // 
            this.ShoperSklep_DomyslnyCzasDostawy.BlockVisibility = false;
            this.ShoperSklep_DomyslnyCzasDostawy.CustomWidth = 90;
            this.ShoperSklep_DomyslnyCzasDostawy.DefaultValue = "";
            this.ShoperSklep_DomyslnyCzasDostawy.DifficultyLevel = Solex.DifficultyLevels.Difficulty.Primary;
            this.ShoperSklep_DomyslnyCzasDostawy.IsRequired = false;
            this.ShoperSklep_DomyslnyCzasDostawy.Label = "Domyślny czas dostawy";
            this.ShoperSklep_DomyslnyCzasDostawy.Location = new System.Drawing.Point(9, 51);
            this.ShoperSklep_DomyslnyCzasDostawy.MinimumSize = new System.Drawing.Size(220, 26);
            this.ShoperSklep_DomyslnyCzasDostawy.Name = "ShoperSklep_DomyslnyCzasDostawy";
            this.ShoperSklep_DomyslnyCzasDostawy.SelectedIndex = -1;
            this.ShoperSklep_DomyslnyCzasDostawy.SelectedItem = "";
            this.ShoperSklep_DomyslnyCzasDostawy.Size = new System.Drawing.Size(257, 26);
            this.ShoperSklep_DomyslnyCzasDostawy.TabIndex = 8;
            this.ShoperSklep_DomyslnyCzasDostawy.ToolTip = "";
            // 
            // ShoperSklep_DomyslnaJednostkaMiary
            // 
            this.ShoperSklep_DomyslnaJednostkaMiary.BlockVisibility = false;
            this.ShoperSklep_DomyslnaJednostkaMiary.CustomWidth = 90;
            this.ShoperSklep_DomyslnaJednostkaMiary.DefaultValue = "";
            this.ShoperSklep_DomyslnaJednostkaMiary.DifficultyLevel = Solex.DifficultyLevels.Difficulty.Primary;
            this.ShoperSklep_DomyslnaJednostkaMiary.IsRequired = false;
            this.ShoperSklep_DomyslnaJednostkaMiary.Label = "Domyślna jednostka miary";
            this.ShoperSklep_DomyslnaJednostkaMiary.Location = new System.Drawing.Point(9, 19);
            this.ShoperSklep_DomyslnaJednostkaMiary.MinimumSize = new System.Drawing.Size(220, 26);
            this.ShoperSklep_DomyslnaJednostkaMiary.Name = "ShoperSklep_DomyslnaJednostkaMiary";
            this.ShoperSklep_DomyslnaJednostkaMiary.SelectedIndex = -1;
            this.ShoperSklep_DomyslnaJednostkaMiary.SelectedItem = "";
            this.ShoperSklep_DomyslnaJednostkaMiary.Size = new System.Drawing.Size(257, 26);
            this.ShoperSklep_DomyslnaJednostkaMiary.TabIndex = 7;
            this.ShoperSklep_DomyslnaJednostkaMiary.ToolTip = "";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.Shoper_UsuwajZdjecia);
            this.groupBox3.Controls.Add(this.Shoper_SymbolSklepu);
            this.groupBox3.Location = new System.Drawing.Point(3, 176);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(789, 61);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Dodatkowe";
            // 
            // Shoper_SymbolSklepu
            // 
            this.Shoper_SymbolSklepu.CustomWidth = 50;
            this.Shoper_SymbolSklepu.DefaultValue = "";
            this.Shoper_SymbolSklepu.DifficultyLevel = Solex.DifficultyLevels.Difficulty.Primary;
            this.Shoper_SymbolSklepu.IsDecimal = false;
            this.Shoper_SymbolSklepu.IsPath = false;
            this.Shoper_SymbolSklepu.IsRequired = false;
            this.Shoper_SymbolSklepu.Label = "Prefix dla ściągniętego zamówienia";
            this.Shoper_SymbolSklepu.Location = new System.Drawing.Point(6, 19);
            this.Shoper_SymbolSklepu.MinimumSize = new System.Drawing.Size(220, 26);
            this.Shoper_SymbolSklepu.Name = "Shoper_SymbolSklepu";
            this.Shoper_SymbolSklepu.PasswordChar = '\0';
            this.Shoper_SymbolSklepu.Size = new System.Drawing.Size(257, 26);
            this.Shoper_SymbolSklepu.TabIndex = 0;
            this.Shoper_SymbolSklepu.TextBox = "";
            this.Shoper_SymbolSklepu.TextLength = 3;
            this.Shoper_SymbolSklepu.ToolTip = "";
            this.Shoper_SymbolSklepu.ZalezneOdInnejKontrolki = false;
            // 
            // Shoper_UsuwajZdjecia
            // 
            this.Shoper_UsuwajZdjecia.Location = new System.Drawing.Point(281, 9);
            this.Shoper_UsuwajZdjecia.Name = "Shoper_UsuwajZdjecia";
            this.Shoper_UsuwajZdjecia.Size = new System.Drawing.Size(502, 40);
            this.Shoper_UsuwajZdjecia.TabIndex = 1;
            this.Shoper_UsuwajZdjecia.Text = "Usuwaj zdjęcia ze sklepu których nie ma na komputerze lokalnie. Uwaga! Jeśli ta o" +
    "pcja jest włączona, zdjecia dodane ręcznie w sklepie zostają przy synchronziacj" +
    "i skasowane.";
            this.Shoper_UsuwajZdjecia.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(3, 358);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(250, 23);
            this.button1.TabIndex = 10;
            this.button1.Text = "Usuń wszystkie zdjęcia ze sklepu";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TabKonfiguracja1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.Shoper_OpcjeWysylki);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.button1);
            this.Name = "TabKonfiguracja1";
            this.Size = new System.Drawing.Size(798, 374);
            this.groupBox1.ResumeLayout(false);
            this.Shoper_OpcjeWysylki.ResumeLayout(false);
            this.Shoper_OpcjeWysylki.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
