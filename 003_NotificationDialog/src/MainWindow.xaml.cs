/*
 * A movable WPF dialog reads the user's first preferred Windows language and picks two things from
 * it: a localized string dictionary and a matching download page address. The constructor applies
 * both right after the XAML loads. The OK button later opens the chosen address and ends the
 * process with exitcode. The address lives in websitepath, which only ApplyMultiLanguageResource
 * writes and only okBtn_Click reads.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using Windows.Globalization;
using Windows.System.UserProfile;

namespace NotificationDialog
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Passed as the exit code to both Shutdown and Environment.Exit; nothing in this class
        /// changes it from 0.
        /// </summary>
        public int exitcode = 0;
        /// <summary>
        /// Starts as the same address the English and default branches use, and is replaced during
        /// construction by ApplyMultiLanguageResource.
        /// </summary>
        public string websitepath = "https://vendor.example/external-graphic-docks/dock-model/helpdesk_download";
        public MainWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the window and its Resources already exist when
            // the language dictionary is merged in.
            ApplyMultiLanguageResource();            
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is held, which is guaranteed inside
            // a left-button-down handler, so the borderless dialog can be dragged from any
            // unhandled area.
            DragMove();
        }

        private void ApplyMultiLanguageResource()
        {
            //load language dictionary
            ResourceDictionary dictionary = new ResourceDictionary();
            // The Language wrapper turns the user's top preferred language into its normalized
            // tag, such as "de-DE" or "zh-Hant-TW".
            string languageTag = new Language(GlobalizationPreferences.Languages[0]).LanguageTag;
            // Keeps only the primary subtag: "de-DE" becomes "de" and "zh-Hant-TW" becomes "zh"; a
            // tag with no hyphen is kept whole.
            string CultureName = languageTag.Split('-')[0];
            // Each branch sets the page address and the dictionary file together, so the two
            // always match one language; only "zh" also looks at the rest of the tag.
            switch (CultureName)
            {
                case "en":
                    {
                        websitepath = "https://vendor.example/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.en.xaml", UriKind.Relative);
                        break;
                    }
                case "cs":
                    {
                        websitepath = "https://vendor.example/cz/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.cs.xaml", UriKind.Relative);
                        break;
                    }
                case "de":
                    {
                        websitepath = "https://vendor.example/de/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.de.xaml", UriKind.Relative);
                        break;
                    }
                case "es":
                    {
                        websitepath = "https://vendor.example/es/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.es.xaml", UriKind.Relative);
                        break;
                    }
                case "fr":
                    {
                        websitepath = "https://vendor.example/fr/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.fr.xaml", UriKind.Relative);
                        break;
                    }
                case "it":
                    {
                        websitepath = "https://vendor.example/it/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.it.xaml", UriKind.Relative);
                        break;
                    }
                // The page path segment differs from the language code here ("jp" for "ja"), as it
                // does for "ko" and "sv"; the dictionary file still uses the language code.
                case "ja":
                    {
                        websitepath = "https://vendor.example/jp/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.ja.xaml", UriKind.Relative);
                        break;
                    }
                case "ko":
                    {
                        websitepath = "https://vendor.example/kr/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.ko.xaml", UriKind.Relative);
                        break;
                    }
                case "nl":
                    {
                        websitepath = "https://vendor.example/nl/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.nl.xaml", UriKind.Relative);
                        break;
                    }
                case "pt":
                    {
                        websitepath = "https://vendor.example/pt/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.pt.xaml", UriKind.Relative);
                        break;
                    }
                case "ru":
                    {
                        websitepath = "https://vendor.example/ru/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.ru.xaml", UriKind.Relative);
                        break;
                    }
                case "tr":
                    {
                        websitepath = "https://vendor.example/tr/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.tr.xaml", UriKind.Relative);
                        break;
                    }
                case "fi":
                    {
                        websitepath = "https://vendor.example/fi/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.fi.xaml", UriKind.Relative);
                        break;
                    }
                case "no":
                    {
                        websitepath = "https://vendor.example/no/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.no.xaml", UriKind.Relative);
                        break;
                    }
                case "sv":
                    {
                        websitepath = "https://vendor.example/se/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.sv.xaml", UriKind.Relative);
                        break;
                    }
                case "zh":
                    {
                        // Only the exact tag "zh-Hant-TW" selects the Traditional TW resources;
                        // any other Chinese tag, such as "zh-Hant-HK" or "zh-Hans-CN", falls to
                        // the else branch and gets the zh-CN dictionary and the other host.
                        if (languageTag == "zh-Hant-TW")
                        {
                            websitepath = "https://vendor.example/tw/external-graphic-docks/dock-model/helpdesk_download";
                            dictionary.Source = new Uri(@"..\Languages\StringResources.zh-TW.xaml", UriKind.Relative);
                        }
                        else
                        {
                            websitepath = "https://vendor-cn.example/external-graphic-docks/dock-model/helpdesk_download";
                            dictionary.Source = new Uri(@"..\Languages\StringResources.zh-CN.xaml", UriKind.Relative);
                        }
                        break;
                    }
                // Any culture not listed, for example "pl", gets the same English dictionary and
                // page as "en".
                default:
                    {
                        websitepath = "https://vendor.example/external-graphic-docks/dock-model/helpdesk_download";
                        dictionary.Source = new Uri(@"..\Languages\StringResources.en.xaml", UriKind.Relative);
                        break;
                    }
            }
            // Adding the dictionary to the window's merged dictionaries makes its string resources
            // visible to lookups from this window and its elements.
            this.Resources.MergedDictionaries.Add(dictionary);
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute must be true so the shell opens the URL in the default browser; with
            // it false, Process.Start would try to run the URL as an executable.
            Process.Start(new ProcessStartInfo(websitepath) { UseShellExecute = true });
            // Asks WPF to shut down with exitcode, then Environment.Exit ends the process at once
            // with the same code, so no code after the click gets to run.
            System.Windows.Application.Current.Shutdown(exitcode);
            System.Environment.Exit(exitcode);

        }
    }
}
