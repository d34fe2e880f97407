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
        public int exitcode = 0;
        public string websidepath = "https://vendor.example/external-graphic-docks/dock-model/helpdesk_download";
        public MainWindow()
        {
            InitializeComponent();
            ApplyMultiLanguageResource();            
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void ApplyMultiLanguageResource()
        {
            //load language dictionary
            System.Windows.ResourceDictionary __dictionary = new System.Windows.ResourceDictionary();
            string lan;
            lan = new Language(GlobalizationPreferences.Languages[0]).LanguageTag;
            string CultureName;
            CultureName = lan.Split('-')[0];
            switch (CultureName)
            {
                case "en":
                    {
                        websidepath = "https://vendor.example/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.en.xaml", UriKind.Relative);
                        break;
                    }
                case "cs":
                    {
                        websidepath = "https://vendor.example/cz/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.cs.xaml", UriKind.Relative);
                        break;
                    }
                case "de":
                    {
                        websidepath = "https://vendor.example/de/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.de.xaml", UriKind.Relative);
                        break;
                    }
                case "es":
                    {
                        websidepath = "https://vendor.example/es/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.es.xaml", UriKind.Relative);
                        break;
                    }
                case "fr":
                    {
                        websidepath = "https://vendor.example/fr/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.fr.xaml", UriKind.Relative);
                        break;
                    }
                case "it":
                    {
                        websidepath = "https://vendor.example/it/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.it.xaml", UriKind.Relative);
                        break;
                    }
                case "ja":
                    {
                        websidepath = "https://vendor.example/jp/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.ja.xaml", UriKind.Relative);
                        break;
                    }
                case "ko":
                    {
                        websidepath = "https://vendor.example/kr/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.ko.xaml", UriKind.Relative);
                        break;
                    }
                case "nl":
                    {
                        websidepath = "https://vendor.example/nl/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.nl.xaml", UriKind.Relative);
                        break;
                    }
                case "pt":
                    {
                        websidepath = "https://vendor.example/pt/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.pt.xaml", UriKind.Relative);
                        break;
                    }
                case "ru":
                    {
                        websidepath = "https://vendor.example/ru/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.ru.xaml", UriKind.Relative);
                        break;
                    }
                case "tr":
                    {
                        websidepath = "https://vendor.example/tr/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.tr.xaml", UriKind.Relative);
                        break;
                    }
                case "fi":
                    {
                        websidepath = "https://vendor.example/fi/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.fi.xaml", UriKind.Relative);
                        break;
                    }
                case "no":
                    {
                        websidepath = "https://vendor.example/no/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.no.xaml", UriKind.Relative);
                        break;
                    }
                case "sv":
                    {
                        websidepath = "https://vendor.example/se/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.sv.xaml", UriKind.Relative);
                        break;
                    }
                case "zh":
                    {
                        if (lan == "zh-Hant-TW")
                        {
                            websidepath = "https://vendor.example/tw/external-graphic-docks/dock-model/helpdesk_download";
                            __dictionary.Source = new Uri(@"..\Languages\StringResources.zh-TW.xaml", UriKind.Relative);
                        }
                        else
                        {
                            websidepath = "https://vendor-cn.example/external-graphic-docks/dock-model/helpdesk_download";
                            __dictionary.Source = new Uri(@"..\Languages\StringResources.zh-CN.xaml", UriKind.Relative);
                        }
                        break;
                    }
                default:
                    {
                        websidepath = "https://vendor.example/external-graphic-docks/dock-model/helpdesk_download";
                        __dictionary.Source = new Uri(@"..\Languages\StringResources.en.xaml", UriKind.Relative);
                        break;
                    }
            }
            this.Resources.MergedDictionaries.Add(__dictionary);
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(websidepath) { UseShellExecute = true });
            System.Windows.Application.Current.Shutdown(exitcode);
            System.Environment.Exit(exitcode);

        }
    }
}
