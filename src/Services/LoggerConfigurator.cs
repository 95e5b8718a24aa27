/*
 * Restarts Sentry and tags its scope user with the user's id, name, and client, customer and site
 * ids. ConfigureLogging and SetSite both call ReConfigureLogging. It closes the SDK, initialises
 * it again with the DSN and then sets the scope. SetSite also adds the site and does nothing when
 * the user is null.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Interfaces;
using OfficerReports.Models.Authentication;
using OfficerReports.Models.Site;
using Sentry;
using Sentry.Extensions.Logging;
using System.Collections.Generic;
using System.Text.Json;

namespace OfficerReports.Services
{
    public class LoggerConfigurator : ILoggerConfigurator
    {
        public void ConfigureLogging(Models.Authentication.User user)
        {
            // No site is passed here, so ClientSiteId is left out of the scope until SetSite is
            // called.
            ReConfigureLogging(user);
        }

        public static void SetSite(Models.Authentication.User user, ClientSite site) 
        {
            // ReConfigureLogging reads the user's fields, so a null user returns before Sentry is
            // touched.
            if (user is null ) return;
            ReConfigureLogging(user, site);
        } 
        
        private static void ReConfigureLogging(Models.Authentication.User user, ClientSite? site = null)
        {
            // Each call closes and re-initialises the SDK before setting the scope, so every
            // change of user or site restarts Sentry.
            SentrySdk.Close();
            SentrySdk.Init(o =>
            {
                o.Dsn = Dsn;
            }); 
            SentrySdk.ConfigureScope(scope =>
            {
                // Only keys that have a value are added; for example, ClientId 5, a null
                // CustomerId and a site with ClientSiteId 0 give just {"ClientId": "5"}.
                Dictionary<string, string> additionalValues = new Dictionary<string, string>();
                var clientIdString = user.ClientId?.ToString();
                if (clientIdString != null)
                    additionalValues.Add("ClientId", clientIdString);
                var customerIdString = user.CustomerId?.ToString();
                if (customerIdString != null)
                    additionalValues.Add("CustomerId", customerIdString);
                var clientSiteString = site is null || site.ClientSiteId == 0 ? null : site.ClientSiteId.ToString();
                if (clientSiteString != null)
                    additionalValues.Add("ClientSiteId", clientSiteString);
                scope.User = new SentryUser()
                {
                    Id = user.UserId.ToString(),
                    Username = user.UserName,
                    Other = additionalValues
                };
            });
            
        }


        /// <summary>
        /// From a setting; empty leaves Sentry off.
        /// </summary>
        static string Dsn => AppConstants.SentryDsn;
    }
}
