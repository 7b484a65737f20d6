/*
 * View model behind the activation window. Setting FileName reads and validates the license, and
 * the result is shown through IsValidLicense and FomatedExpiration. Every change to the license,
 * name or mail re-evaluates CanActivate, which gates the Activate command. Activation copies the
 * name and mail into the license and hands it to ProductActivator, reporting success or failure in
 * a message box.
 */
using System;
using System.Windows.Input;
using BrateLio.Exceptions;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using BrateLio.Properties;
using System.Windows.Forms;

namespace BrateLio.ViewModels
{
    public class ActivateViewModel : NotificationObject
    {
        private bool m_canActivate;
        private License m_license;
        private string m_isValidLicense;
        private string m_clientName;
        private string m_mail;
        private string m_fileName = string.Empty;

        public ActivateViewModel()
        {
            // The command's enabled state is read from CanActivate, so it only changes when
            // CheckIfCanActivate raises RaiseCanExecuteChanged.
            Activate = new DelegateCommand(OnActivate, () => CanActivate);
        }

        public string ClientName
        {
            get
            {
                return m_clientName;
            }
            set
            {
                m_clientName = value;
                RaisePropertyChanged(() => ClientName);
                CheckIfCanActivate();  
            }
        }

        public string Mail
        {
            get { return m_mail; }
            set
            {
                m_mail = value;
                RaisePropertyChanged(() => Mail);
                CheckIfCanActivate();
            }
        }

        public string FileName
        {
            get { return m_fileName; }
            set
            {
                // Null is ignored, and so is a name equal to the current one apart from case, so
                // choosing the same file again does not reload it.
                if (m_fileName.Equals(value, StringComparison.InvariantCultureIgnoreCase) || value == null)
                {
                    return;
                }
                m_fileName = value;
                LoadLicense();
            }
        }

        public string IsValidLicense
        {
            get { return m_isValidLicense; }
            private set
            {
                m_isValidLicense = value;
                RaisePropertyChanged(() => IsValidLicense);
            }
        }

        public bool CanActivate
        {
            get { return m_canActivate; }
            set
            {
                m_canActivate = value;
                RaisePropertyChanged(() => CanActivate);
            }
        }

        public string FomatedExpiration
        {
            get
            {
                if (m_license == null)
                {
                    return string.Empty;
                }
                // Shows "Never" for a license with no expiration, otherwise the date as year, full
                // month name and day.
                return (!m_license.ExpirationDate.HasValue)
                    ? "Never"
                    : m_license.ExpirationDate.Value.Date.ToString("yyyy MMMM dd");
            }
        }

        public ICommand Activate { get; private set; }

        private void CheckIfCanActivate()
        {
            // Activation needs a non-blank client name, a non-blank mail and a loaded license.
            if (string.IsNullOrWhiteSpace(ClientName) || string.IsNullOrWhiteSpace(Mail) || m_license == null)
            {
                CanActivate = false;
            }
            else
            {
                CanActivate = true;
            }
            ((DelegateCommand) Activate).RaiseCanExecuteChanged();
        }

        private void OnActivate()
        {
            try
            {
                m_license.ClientName = ClientName;
                m_license.Mail = Mail;
                var activator = new ProductActivator();
                activator.Activate(m_license);
                MessageBox.Show(Resources.ActivationCompletedMsg);
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.ActivationFailedMsg);
            }
        }

        private void LoadLicense()
        {
            try
            {
                m_license = License.Read(FileName);
                IsValidLicense = "Valid";
                // The expiration text depends on m_license, so it is refreshed by hand after a
                // successful read.
                RaisePropertyChanged(() => FomatedExpiration);
            }
            catch(InvalidLicenseException)
            {
                // Only InvalidLicenseException is handled here; m_license is not cleared on this
                // path.
                IsValidLicense = "Invalid";
            }
            CheckIfCanActivate();
        }
    }
}
