/*
 * Edits the settings file beside the program: the loaded settings are the window's data context,
 * and the company list is edited in a grid through a collection that saving copies back into them.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JPKGeneratorConfig;

namespace FKGeneratorConfig
{
    public partial class MainWindow : Window
    {
        readonly string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml");
        readonly Config config;
        readonly ObservableCollection<Podmiot> firmy;

        public MainWindow()
        {
            InitializeComponent();
            config = Config.Load(path);
            firmy = new ObservableCollection<Podmiot>(config.DaneFirm);
            DataContext = config;
            dg_firmy.ItemsSource = firmy;
        }

        private void Zapisz_Click(object sender, RoutedEventArgs e)
        {
            // A row still being edited would otherwise miss the copy into DaneFirm below.
            dg_firmy.CommitEdit(DataGridEditingUnit.Row, true);
            config.DaneFirm = firmy.ToArray();
            config.Save(path);
        }
    }
}
