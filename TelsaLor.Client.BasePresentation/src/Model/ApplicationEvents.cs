/*
 * Keeps the client in touch with the server and manages the application lifetime. At startup it
 * hooks a recurring hello onto a static Windows Forms timer and initializes the business service
 * layer. At exit it saves the user settings.
 */
using System;
using System.Windows.Forms;
using TelsaLor.Client.BusinessLayer.Interfaces;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.Model;

namespace TelsaLor.Client.BasePresentation.Model
{
    public class ApplicationEvents
    {
        #region Private Members
        /// <summary>
        /// 1,800,000 ms is 30 × 60 × 1000, so one tick every 30 minutes; a Windows Forms timer
        /// raises Tick on the UI thread's message loop.
        /// </summary>
        private static readonly Timer _timerHello = new Timer { Enabled = true, Interval = 1800000};
        #endregion
        /// <summary>
        /// Send a hello every 30 minutes
        /// </summary>
        public static void ApplicationStart(string instrumentationKey, IService service)
        {
            _timerHello.Tick += async (sender, e) =>
                                {
                                    try
                                    {
                                        // Any failure is swallowed inside the async handler, so a
                                        // lost connection never surfaces from the timer tick.
                                        await WebConnector.Public();
                                    }
                                    catch (Exception)
                                    {
                                        //Do not show errors to users
                                    }
                                };

            _timerHello.Start();

            ServiceBusiness.Initialization(instrumentationKey, service);
        }

        public static void ApplicationExit()
        {
            // Persists settings changed during the session; without this call those changes are
            // gone on the next start.
            Properties.Settings.Default.Save();
        }
    }
}
