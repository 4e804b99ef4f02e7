using System;
using System.Threading;
using BRIRENEX.Cloud.Authentication;
using StandIns;
using Xunit;

// Mono's WinForms keeps one driver for the process: tests that show forms must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRIRENEX.Tests
{
    /// <summary>
    /// Starts the stand-in servers once for the test run.
    /// </summary>
    public class StandInFixture
    {
        public StandInFixture()
        {
            StandInServer.Start();
        }
    }

    [CollectionDefinition("StandIns")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }

    public static class Ui
    {
        /// <summary>
        /// Runs the action on an STA thread, as a WinForms program's UI thread, and rethrows what
        /// it throws.
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>
        /// Points the component's sign-in at the WinForms login panel with the application's key.
        /// </summary>
        public static T WithLoginPanel<T>(T component, OAuth oAuth, string key)
        {
            oAuth.OAuthApplication.Key = key;
            oAuth.OAuthApplication.Secret = "secret";
            oAuth.OAuthPanel = new OAuthWinformsPanel();
            return component;
        }
    }
}
