// Stand-in for the update portal client library "DistCloud" (no registry serves it); the portal server is not rebuilt.
// JSON over HTTP: RegisterInstallation POSTs the InstallationDescription to DrupalUrl and reads a RegisterResult;
// AskSoftwareUpdate GETs SchedulerUrl?installation_name=..&force=.. and reads an UpdateResponse {message, url},
// message being one of the UpdateStatus descriptions. With no answer: statusCode / message "NO_ANSWER".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;

namespace DistCloud
{
    public enum UpdateStatus { DATA_AVAILABLE, NO_DATA, DATA_PENDING, NO_ANSWER }

    public class RegisterResult
    {
        public string installationName;
        public string statusCode;
    }

    public class UpdateResponse
    {
        public string message;
        public string url;
    }

    public class ProductModel
    {
        public string reference;
        public string brand;
        public string platform;
    }

    [DataContract]
    public class ProductSoftware
    {
        [DataMember] public string version;

        public ProductSoftware(string version)
        {
            this.version = version;
        }
    }

    public class ProductCalberix
    {
        public string mac_address;
        public ProductModel product_model;
        public ProductSoftware software_release;
    }

    public class InstallationDescription
    {
        public string installation_name;
        public List<ProductCalberix> products = new List<ProductCalberix>();

        public InstallationDescription() { }

        public InstallationDescription(string installationName, List<ProductCalberix> products)
        {
            installation_name = installationName;
            this.products = products;
        }
    }

    public class DistPortal
    {
        private readonly bool verbose;

        public string DrupalUrl { get; set; }
        public string SchedulerUrl { get; set; }
        /// <summary>Time-out of one try and pause before the next one, in milliseconds.</summary>
        public int WaitingDuration { get; set; } = 10000;
        public int MaxTries { get; set; } = 1;

        /// <param name="verbose">traces failed tries</param>
        public DistPortal(bool verbose)
        {
            this.verbose = verbose;
        }

        /// <summary>DrupalUrl and SchedulerUrl may be given relative to the dispatcher's address.</summary>
        public void UpdateTechnicalUrls(string dispatcherUrl)
        {
            if (Uri.TryCreate(dispatcherUrl, UriKind.Absolute, out Uri dispatcher))
            {
                DrupalUrl = DrupalUrl == null ? null : new Uri(dispatcher, DrupalUrl).ToString();
                SchedulerUrl = SchedulerUrl == null ? null : new Uri(dispatcher, SchedulerUrl).ToString();
            }
        }

        public RegisterResult RegisterInstallation(InstallationDescription installationDescription)
        {
            return Ask<RegisterResult>(DrupalUrl, installationDescription, r => true)
                ?? new RegisterResult { statusCode = UpdateStatus.NO_ANSWER.ToString() };
        }

        /// <param name="wait">asks again while the portal answers DATA_PENDING</param>
        public UpdateResponse AskSoftwareUpdate(string installationName, bool force, bool wait)
        {
            string url = SchedulerUrl + "?installation_name=" + Uri.EscapeDataString(installationName ?? "") + "&force=" + force.ToString().ToLower();
            return Ask<UpdateResponse>(url, null, r => !wait || r.message != GetDescription(UpdateStatus.DATA_PENDING))
                ?? new UpdateResponse { message = GetDescription(UpdateStatus.NO_ANSWER) };
        }

        public string GetDescription(UpdateStatus status)
        {
            return status.ToString();
        }

        // Up to MaxTries requests (GET, or POST of body as JSON) until done(reply); null when no try was answered.
        private T Ask<T>(string url, object body, Func<T, bool> done) where T : class
        {
            T reply = null;
            for (int i = 0; i < Math.Max(1, MaxTries) && (reply == null || !done(reply)); i++)
            {
                if (i > 0)
                {
                    Thread.Sleep(WaitingDuration);
                }
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = request.ReadWriteTimeout = WaitingDuration;
                    if (body != null)
                    {
                        request.Method = "POST";
                        request.ContentType = "application/json";
                        using (Stream stream = request.GetRequestStream())
                        {
                            new DataContractJsonSerializer(body.GetType()).WriteObject(stream, body);
                        }
                    }
                    using (WebResponse response = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    {
                        reply = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
                    }
                }
                catch (Exception ex)
                {
                    if (verbose)
                    {
                        Trace.WriteLine("DistPortal " + url + ": " + ex.Message);
                    }
                }
            }
            return reply;
        }
    }
}
