/*
 * Releases the shared SQLite connection when the application exits.
 */
using System.Windows;
using AlteNex.DataService;

namespace AlteNex
{
    public partial class App
    {
        private void App_OnExit(object sender, ExitEventArgs e)
        {
            PrineviaSQLiteConnectionManager.ReleaseConnection();
        }
    }
}
