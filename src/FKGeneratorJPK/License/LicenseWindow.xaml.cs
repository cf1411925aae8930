/*
 * Window that finds a license file in a folder, decodes it and shows the holder and validity
 * dates. The dates are kept only as label contents and are parsed back on each read by IsCurrent
 * and IsLicense. Construction fails when no dates were loaded, and closing the window only hides
 * it.
 */
using System;
using System.Linq;
using FKGeneratorJPK.Csharp;
using System.IO;
using System.Windows;

namespace FKGeneratorJPK.License
{
    public partial class LicenseWindow
    {
        string pathOfLic;

        public LicenseWindow(string pathOfLic)
        {
            InitializeComponent();
            this.pathOfLic = pathOfLic;

            // GetLicense must run before the checks below, because IsLicense and IsCurrent read
            // the labels it fills.
            GetLicense();

            if (!IsLicense) throw new Exception("Brak licencji");
            if (!IsCurrent)
            {
                Title = "UWAGA! Licencja nie jest aktualna";
                border1.BorderBrush = System.Windows.Media.Brushes.Red;
            }
        }

        public bool IsCurrent
        {
            get
            {
                // Both ends of the range are inclusive and are compared by calendar day.
                if (DateTime.Today <= To && DateTime.Today >= From) return true;
                else return false;
            }
        }
        public bool IsLicense
        {
            get
            {
                // Unset labels both read as the same fallback date, so equal dates mean that
                // nothing was loaded.
                if (To != From) return true;
                else return false;
            }
        }

        public DateTime Od { get { return From; } }
        DateTime From
        {
            get
            {
                if (datePicFrom.Content == null) return new DateTime(1900, 1, 1);
                else return DateTime.Parse(datePicFrom.Content.ToString());
            }
            set { datePicFrom.Content = value; }
        }

        public DateTime Do { get { return To; } }
        DateTime To
        {
            get
            {
                if (datePicTo.Content == null) return new DateTime(1900, 1, 1);
                else return DateTime.Parse(datePicTo.Content.ToString());
            }
            set { datePicTo.Content = value; }
        }

        void GetLicense()
        {
            string[] files = Directory.GetFiles(pathOfLic);

            try
            {
                // The first file whose name after the last backslash contains the marker wins. If
                // none matches, pathOfLic stays the folder path, reading it fails in the try
                // below, and the constructor then throws.
                foreach (string f in files)
                    if (f.Split('\\').Last().Contains("FKJPKLic"))
                    {
                        pathOfLic = f;
                        break;
                    }
            }
            catch (Exception ex)
            { throw ex; }

            if (!String.IsNullOrEmpty(pathOfLic))
            {
                // Files last written before the fixed cutoff are decoded with the older scheme,
                // and later ones with the current scheme.
                if (File.GetLastWriteTime(pathOfLic) < new DateTime(2017, 12, 31))
                {
                    try
                    {
                        string a = OldDecrypt.Decrypt(File.ReadAllText(pathOfLic));

                        if (a.Length > 0)
                        {
                            // The decoded text must have four semicolon-separated fields: the
                            // name, the tb_NIP value, the start date and the end date. With fewer
                            // parts, indexing throws and the catch keeps whatever labels were
                            // already set.
                            string[] b = a.Split(';');
                            tb_name.Content = b[0];
                            tb_NIP.Content = b[1];
                            datePicFrom.Content = b[2];
                            datePicTo.Content = b[3];
                        }
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        string a = Decrypt.Decryption(File.ReadAllText(pathOfLic));

                        if (a.Length > 0)
                        {
                            string[] b = a.Split(';');
                            tb_name.Content = b[0];
                            tb_NIP.Content = b[1];
                            datePicFrom.Content = b[2];
                            datePicTo.Content = b[3];
                        }
                    }
                    catch
                    {
                        return;
                    }
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding the window keeps the same instance available to be
            // shown again.
            e.Cancel = true;
            this.Visibility = Visibility.Hidden;
        }
    }
}
