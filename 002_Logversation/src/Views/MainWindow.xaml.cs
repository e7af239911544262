using System.Windows;

namespace Logversation.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // The named TextBlocks are not set until the XAML has loaded here.
            InitializeComponent();
        }
    }
}
