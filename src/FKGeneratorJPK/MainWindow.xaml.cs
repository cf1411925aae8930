/*
 * Generates the JPK_KR file for a chosen company, period, tax office and purpose. The constructor
 * checks the licence, loads the settings and builds one Firma per configured company; picking a
 * company loads it into the window's own firma, and picking a province narrows the tax offices.
 * Generuj_Click runs the generator on a BackgroundWorker that feeds the progress bar and status
 * text, then offers to save the XML.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Baza;
using FKGeneratorJPK.License;
using JPKGeneratorConfig;
using JPKGeneratorKR;
using Microsoft.Win32;

namespace FKGeneratorJPK
{
    public partial class MainWindow : Window
    {
        LicenseWindow licencja;
        Config config;
        /// <summary>
        /// The one Firma the window works on: the chosen company is handed to it through SetData,
        /// and Generuj_Click reads it.
        /// </summary>
        Firma firma = new Firma();

        public MainWindow()
        {
            InitializeComponent();
            Icon = Imaging.CreateBitmapSourceFromHIcon(Properties.Resources.lta.Handle, Int32Rect.Empty,
                                                       BitmapSizeOptions.FromEmptyOptions());
            try
            {
                // Shutdown does not end this constructor, so the return below keeps it from going
                // on to the settings with licencja still null.
                licencja = new LicenseWindow(AppDomain.CurrentDomain.BaseDirectory);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Błąd", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                return;
            }
            if (!licencja.IsCurrent)
            {
                licencja.Show();
                bt_generuj.IsEnabled = false;
            }

            config = Config.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml"));
            Encoding kodowanie = JPKBaza.GetEncoding(config.NazwaKodowania);
            // Every company shares one encoding object and gets its position in DaneFirm as
            // PodstawoweDane, so the second company has 1.
            var firmy = config.DaneFirm.Select((p, i) => new Firma(config.SciezkaFK)
                                                        {
                                                            SciezkaFirmy = p.SciezkaFirmy,
                                                            NazwaSystemowa = p.NazwaSystemowa,
                                                            Kodowanie = kodowanie,
                                                            PodstawoweDane = i
                                                        }).ToList();
            cb_firma.ItemsSource = firmy;
            // A match raises SelectionChanged, which loads the company into firma; no matching
            // name gives null and leaves nothing selected.
            cb_firma.SelectedItem = firmy.FirstOrDefault(f => f.NazwaSystemowa == config.DomyslnaFirma);

            cb_woj.ItemsSource = Const.wojewodztwaTab;
            // Selecting the first province raises cb_woj_SelectionChanged, which fills cb_us
            // before Generuj_Click reads it.
            cb_woj.SelectedIndex = 0;
            dp_od.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1);
            dp_do.SelectedDate = new DateTime(DateTime.Today.Year, 12, 31);
        }

        private void cb_firma_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            firma.SetData((Firma)cb_firma.SelectedItem);
            firma.Refresh();
            lb_close.Content = firma.CloseDate.ToShortDateString();
        }

        /// <summary>
        /// Province i pairs with the tax-office code prefix (i + 1) * 2, read from the TKodUS name (Item0202).
        /// </summary>
        private void cb_woj_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedIndex 2 gives (2 + 1) * 2 = 6, formatted "06", matching names whose
            // characters 4 and 5 are "06"; with no selection, -1 gives "00".
            string prefiks = ((cb_woj.SelectedIndex + 1) * 2).ToString("00");
            cb_us.ItemsSource = Const.urzedy.Where(u => u.KodUS.ToString().Substring(4, 2) == prefiks).ToList();
            cb_us.SelectedIndex = 0;
        }

        private void Licencja_Click(object sender, RoutedEventArgs e)
        {
            licencja.Show();
        }

        private void Generuj_Click(object sender, RoutedEventArgs e)
        {
            if (firma.IsEmpty)
            {
                MessageBox.Show("Wybierz firmę", "Błąd", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The company folder is taken under SciezkaFK, an empty date picker gives
            // DateTime.MinValue, and a checked correction box makes CelZlozenia 2, otherwise 1.
            var jpk = new JPKKsiegiRachunkowe
                          {
                              DbPathField = Path.Combine(config.SciezkaFK, firma.SciezkaFirmy),
                              Kodowanie = firma.Kodowanie,
                              DateFromField = dp_od.SelectedDate.GetValueOrDefault(),
                              DateToField = dp_do.SelectedDate.GetValueOrDefault(),
                              Kodus = ((US)cb_us.SelectedItem).KodUS,
                              CelZlozeniaField = (sbyte)(chb_korekta.IsChecked == true ? 2 : 1)
                          };
            // Read on the UI thread at the click, so the worker keeps this close date even if
            // another company is chosen during the run.
            DateTime closeDate = firma.CloseDate;
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += (s, a) =>
                                 {
                                     // Podmiot1 is set before Create fills the rest of the same
                                     // JPK; Create gets the worker so it can report progress.
                                     jpk.Jpk = new JPK { Podmiot1 = jpk.CreatePodmiot1() };
                                     jpk.Create(worker, closeDate);
                                 };
            // Raised on the UI thread, so the controls can be set here; a UserState that is not a
            // string makes the cast throw.
            worker.ProgressChanged += (s, a) =>
                                          {
                                              pb_postep.Value = a.ProgressPercentage;
                                              tb_status.Text = (string)a.UserState;
                                          };
            // An exception from DoWork arrives here as a.Error instead of being thrown; the button
            // comes back either way, and only a run without error is saved.
            worker.RunWorkerCompleted += (s, a) =>
                                             {
                                                 bt_generuj.IsEnabled = true;
                                                 if (a.Error != null)
                                                     MessageBox.Show(a.Error.Message, "Błąd", MessageBoxButton.OK, MessageBoxImage.Error);
                                                 else
                                                     Zapisz(jpk.Xml);
                                             };
            // Disabled before the start, so another click cannot start a second run.
            bt_generuj.IsEnabled = false;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The XML declaration names UTF-16, so the file is written in it.
        /// </summary>
        void Zapisz(string xml)
        {
            var dialog = new SaveFileDialog { Filter = "Pliki XML (*.xml)|*.xml", FileName = "JPK_KR.xml" };
            // Cancelling writes nothing; Encoding.Unicode writes little-endian UTF-16 with a byte
            // order mark.
            if (dialog.ShowDialog(this) == true)
                File.WriteAllText(dialog.FileName, xml, Encoding.Unicode);
        }
    }
}
