/*
 * Code-behind for the activation window. It takes the view model as its DataContext, lets a browse
 * button put a chosen file path into TxtLicensePath, and closes on cancel.
 */
using MahApps.Metro.Controls;
using BrateLio.ViewModels;
using Microsoft.Win32;
using System.Windows;
using BrateLio.Properties;

namespace BrateLio
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow(ActivateViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();

            var showDialog = dialog.ShowDialog();
            // ShowDialog returns null or false when the dialog is cancelled, leaving the current
            // path unchanged.
            if (showDialog != null && (bool)showDialog)
            {
                TxtLicensePath.Text = dialog.FileName;
            }
        }
        private void OnButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
