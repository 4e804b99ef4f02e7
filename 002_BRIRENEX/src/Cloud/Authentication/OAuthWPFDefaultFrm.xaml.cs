/*
 * Window that hosts the sign-in browser; its button closes it, which raises Closed for any panel
 * holding it as its Form.
 */
using System.Windows;
using System.Windows.Controls;

namespace BRIRENEX.Cloud.Authentication
{
    /// <summary>
    /// Interaction logic for OAuthWPFDefaultFrm.xaml
    /// </summary>
    public partial class OAuthWPFDefaultFrm : Window
    {
        public OAuthWPFDefaultFrm()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
