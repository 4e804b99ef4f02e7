/*
 * The library's example: signs in to Dropbox through the WinForms login panel, uploads a small
 * text file, lists the root folder and prints what it finds. The Dropbox service is the local
 * stand-in (stubs/StandIns), started first.
 */
using System;
using System.IO;
using System.Text;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Dropbox;

namespace Example
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            StandIns.StandInServer.Start();

            var dropbox = new Dropbox();
            dropbox.Authenticator.OAuthApplication.Key = "example-app";
            dropbox.Authenticator.OAuthApplication.Secret = "example-secret";
            dropbox.Authenticator.OAuthPanel = new OAuthWinformsPanel();
            dropbox.Active = true;
            Console.WriteLine("Signed in as " + dropbox.UserProfile.DisplayName);

            dropbox.UploadTo("dropbox/hello.txt", new MemoryStream(Encoding.UTF8.GetBytes("Hello, Dropbox!")));

            foreach (DropboxItem item in dropbox.GetList("dropbox"))
                Console.WriteLine("{0,-20} {1,6} bytes  {2}", item.Name, item.Size, item.LastModifiedDateTime);
        }
    }
}
