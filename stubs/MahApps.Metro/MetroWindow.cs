// Stand-in for MahApps.Metro's MetroWindow (the package is not served here): a plain WPF window,
// the base of BrateLio's MainWindow.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
