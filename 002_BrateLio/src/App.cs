using System;
using System.IO;
using System.Windows;
using BrateLio.ViewModels;
using BrateLio.Properties;

namespace BrateLio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (e.Args.Length > 0)
            {
                var helper = new CommandLineHelper(e.Args);
                try
                {
                    var license = License.Read(Path.GetFullPath(helper.LicenseFilename));
                    license.ClientName = helper.ClientName;
                    license.Mail = helper.Mail;
                    var activator = new ProductActivator();
                    activator.Activate(license);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                    ClearAndExit(helper.LicenseFilename, 1);
                }
                ClearAndExit(helper.LicenseFilename, 0);
            }
            else
            {
                MainWindow = new MainWindow(new ActivateViewModel());
                MainWindow.Show();
            }

        }

        private void ClearAndExit(string licenseFilename, int code)
        {
            if (File.Exists(licenseFilename))
            {
                File.Delete(licenseFilename);
            }
            Shutdown(code);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main() {
            App app = new App();
            app.Run();
        }
    }
}
