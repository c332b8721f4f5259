using Microsoft.Win32;
using Newtonsoft.Json;
using Lanratra.AutoUpdate.Base.Serializable;
using Lanratra.AutoUpdate.Base.ServiceContracts;
using Lanratra.AutoUpdate.Base.Helper;
using RestSharp;
using SolneDor.UpdateServer;
using GroupInformation = SolneDor.UpdateServer.Group;
using GroupListInformation = SolneDor.UpdateServer.Groups;
using System;
using System.Collections.Generic;
using System.Security.Authentication;

namespace Lanratra.AutoUpdate.UpdateServer.Administration.ServiceClient
{
    public class UpdateServerAdministrationClient : IUpdateServerAdministrationContract
    {
        private readonly int _port;
        private RestClient _client;
        private string _token;
        private readonly string _password;

        public UpdateServerAdministrationClient(int port)
        {
            _port = port;

            // The password is read once at construction; if it changes later, token refresh keeps
            // using the stored value until a new client is created.
            _password = new RegistryPasswordHelper(false).GetPass();

            if (string.IsNullOrEmpty(_password))
            {
                throw new AuthenticationException("password for communication is not set - please start the service");
            }

            System.Net.ServicePointManager.ServerCertificateValidationCallback +=
                   (sender, certificate, chain, errors) =>
                   {
                       // Accepts a certificate with any validation error only when the request
                       // goes to a loopback address; remote hosts must still pass full validation.
                       // The handler is added to a process-wide callback on every construction, so
                       // each new instance stacks another one.
                       return errors == System.Net.Security.SslPolicyErrors.None
                              || (sender is System.Net.HttpWebRequest request && request.RequestUri.IsLoopback);
                   };

            var options = new RestClientOptions(string.Format("https://127.0.0.1:{0}/", _port + 1));

            _client = new RestClient(options);

            // The constructor signs in immediately, so creating an instance fails if the service
            // cannot be reached.
            GetToken();
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        private void GetToken()
        {
            RestResponse response = PostRequest(new { username = "solnedorAdminGui", password = _password }, "Auth/GetToken");

            // The token comes back as a JSON string, so the surrounding quotes are stripped. Empty
            // content leaves the token null, and later requests send "Bearer " with no value.
            _token = response.Content?.Trim('\"');
        }

        /// <summary>
        /// This Method creates a array out of all clients that are visible for this server admin and convert these into serializable clients.
        /// </summary>
        public ClientInformation[] GetAllClients()
        {
            return RequestWithOneRetry(() =>
            {
                // A null list from the server causes a NullReferenceException here, which also
                // counts as a failure and triggers the retry.
                return GetRequest<List<ClientInformation>>("Admin/GetAllClients").ToArray();
            });
        }

        /// <summary>
        /// This Method delete all clients that with the name of the collection
        /// </summary>
        public bool DeleteFollowingClients(System.Collections.Generic.List<string> clientsToDelete)
        {
            return RequestWithOneRetry(() => PostRequest<bool>(clientsToDelete, "Admin/DeleteFollowingClients"));
        }

        /// <summary>
        /// This method create from the internal list a serializable list for sending this over not local connections
        /// </summary>
        public GroupListInformation GetAllGroupsWithClients()
        {
            return RequestWithOneRetry(() => GetRequest<GroupListInformation>("Admin/GetAllGroupsWithClients"));
        }

        /// <summary>
        /// This method add or update a group in the server
        /// </summary>
        public bool AddOrUpdateGroup(GroupInformation updatedOrNewGroup)
        {
            return RequestWithOneRetry(() => PostRequest<bool>(updatedOrNewGroup, "Admin/AddOrUpdateGroup"));
        }

        /// <summary>
        /// Deletes the given group
        /// </summary>
        public bool DeleteGroup(string groupName)
        {
            // A bare string is serialized as a JSON string literal, quotes included, and not as an
            // object.
            return RequestWithOneRetry(() => PostRequest<bool>(groupName, "Admin/DeleteGroup"));
        }

        /// <summary>
        /// Change the name of the group with the oldname to the new name
        /// </summary>
        public bool RenameGroup(string oldName, string newName)
        {
            return RequestWithOneRetry(() => PostRequest<bool>(new { oldName = oldName, newName = newName }, "Admin/RenameGroup"));
        }

        /// <summary>
        /// Check if group exists
        /// </summary>
        public bool GroupExists(string groupName)
        {
            return RequestWithOneRetry(() => PostRequest<bool>(groupName, "Admin/GroupExists"));
        }

        /// <summary>
        /// This method clear the whole client list
        /// </summary>
        public void ClearClientList()
        {
            // The raw response is returned without being inspected, so an HTTP error status is not
            // an exception here and never triggers the retry.
            RequestWithOneRetry(() => GetRequest("Admin/ClearClientList"));
        }

        /// <summary>
        /// allows the admin client to set the list of updateable systems
        /// </summary>
        /// <param name="updateListInformation"></param>
        public void SetUpdateListInformation(UpdateListInformation updateListInformation)
        {
            RequestWithOneRetry(() => PostRequest(updateListInformation, "Admin/SetUpdateListInformation"));
        }

        /// <summary>
        /// allows the admin client to set the list of patches
        /// </summary>
        /// <param name="patchListInformation"></param>
        public void SetPatchListInformation(PatchListInformation patchListInformation)
        {
            RequestWithOneRetry(() => PostRequest(patchListInformation, "Admin/SetPatchListInformation"));
        }

        /// <summary>
        /// creates a serializeable structure out of the server internal updblockitems
        /// </summary>
        public UpdateListInformation GetUpdates()
        {
            return RequestWithOneRetry(() => GetRequest<UpdateListInformation>("Admin/GetUpdates"));
        }

        /// <summary>
        /// creates a serializeable structure out of the server internal patchblockitems
        /// </summary>
        public PatchListInformation GetPatches()
        {
            return RequestWithOneRetry(() => GetRequest<PatchListInformation>("Admin/GetPatches"));
        }

        /// <summary>
        /// asks the service to check for available online updates
        /// </summary>
        public bool CheckForUpdatesOnline()
        {
            return RequestWithOneRetry(() => GetRequest<bool>("Admin/CheckForUpdatesOnline"));
        }

        /// <summary>
        /// asks the service to check for available online patches
        /// </summary>
        public bool CheckForPatchesOnline()
        {
            return RequestWithOneRetry(() => GetRequest<bool>("Admin/CheckForPatchesOnline"));
        }

        /// <summary>
        /// returns the download progress of the patches
        /// </summary>
        public DownloadProgress GetPatchDownloadProgress()
        {
            return RequestWithOneRetry(() => GetRequest<DownloadProgress>("Admin/GetPatchDownloadProgress"));
        }

        /// <summary>
        /// returns the download progress of the updates
        /// </summary>
        public DownloadProgress GetUpdateDownloadProgress()
        {
            return RequestWithOneRetry(() => GetRequest<DownloadProgress>("Admin/GetUpdateDownloadProgress"));
        }

        /// <summary>
        /// Starts the distribution of patches to clients - blocking, may run over 2 minutes
        /// </summary>
        public bool StartDistributingPatchesAndUpdate()
        {
            // Distribution can block longer than the default timeout, so the client is rebuilt
            // with a five-minute timeout. The replacement stays in use for all later calls; the
            // previous client is disposed.
            var options = new RestClientOptions(string.Format("https://127.0.0.1:{0}/", _port + 1))
            {
                Timeout = TimeSpan.FromMinutes(5)
            };

            _client.Dispose();
            _client = new RestClient(options);
            // A fresh token is fetched through the new client before the long request runs.
            GetToken();

            return RequestWithOneRetry(() => GetRequest<bool>("Admin/StartDistributingPatchesAndUpdate"));
        }

        /// <summary>
        /// tells the service to download updates or/and patches (async) - for progress see GetXXXDownloadProgress
        /// </summary>
        public void StartDownloadOfUpdatesOrPatches()
        {
            // As with ClearClientList, a failing status code goes unnoticed; only transport
            // exceptions lead to a retry.
            RequestWithOneRetry(() => GetRequest("Admin/StartDownloadOfUpdatesOrPatches"));
        }

        /// <summary>
        /// gets whether there are updates or/and patches that may be distributed - you need to download them first
        /// </summary>
        public bool UpdateOrPatchesReadyForDistribution()
        {
            return RequestWithOneRetry(() => GetRequest<bool>("Admin/UpdateOrPatchesReadyForDistribution"));
        }

        /// <summary>
        /// gets the time of the last successful download of patches / update information - useful to check when "CheckForPatchesOnline" or "StartDownloadOfUpdatesOrPatches "was executed really successfully
        /// </summary>
        public DateTime GetLastSuccessfulDownloadTime()
        {
            return RequestWithOneRetry(() => GetRequest<DateTime>("Admin/GetLastSuccessfulDownloadTime"));
        }

        /// <summary>
        /// gets the time of the last successful connection to the download server the service made - useful to check when "CheckForPatchesOnline" or "StartDownloadOfUpdatesOrPatches "was executed really successfully
        /// </summary>
        public DateTime GetLastSuccessfulConnectTime()
        {
            return RequestWithOneRetry(() => GetRequest<DateTime>("Admin/GetLastSuccessfulConnectTime"));
        }


        private T GetRequest<T>(string resource) where T : new()
        {
            var request = new RestRequest(resource, Method.Get);

            request.AddHeader("Authorization", "Bearer " + _token);

            RestResponse response = _client.Get(request);
            // A missing body is turned into an exception so that RequestWithOneRetry renews the
            // token and tries again.
            if (response.Content == null) throw new Exception($"{nameof(response.Content)} is null for {request}");

            // A body that deserializes to null yields default(T); for bool results that reads as
            // false.
            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        private RestResponse GetRequest(string resource)
        {
            var request = new RestRequest(resource, Method.Get);
            request.AddHeader("Authorization", "Bearer " + _token);

            return _client.Get(request);
        }

        private RestResponse PostRequest(object body, string resource)
        {
            var request = CreateRestRequest(body, resource);

            return _client.Post(request);
        }

        private T PostRequest<T>(object body, string resource) where T : new()
        {
            var request = CreateRestRequest(body, resource);

            // Execute uses the Post method already set on the request.
            var response = _client.Execute(request);
            if (response.Content == null) throw new Exception($"{nameof(response.Content)} is null for {request}");

            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        /// <summary>
        /// creates a request that is usable for the solnedor auto update service based on RestSharp
        /// </summary>
        private RestRequest CreateRestRequest(object body, string resource)
        {
            var request = new RestRequest(resource, Method.Post);
            request.AddHeader("Authorization", "Bearer " + _token);

            // Dates are written in the Microsoft "\/Date(ms)\/" format, which the service side is
            // assumed to expect.
            var json = JsonConvert.SerializeObject(body, new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat });//json

            request.RequestFormat = DataFormat.Json;

            // The serialized JSON is sent as the raw request body; the final argument stops
            // RestSharp from URL-encoding it.
            request.AddParameter("application/json", json, ParameterType.RequestBody, true);
            return request;
        }

        /// <summary>
        /// executes the given method twice:
        /// first: executes the request
        /// then: if the request fails with an exception, regenerates the token and tries again.
        /// if the second request fails as well, the exception (of this request) will be thrown
        /// </summary>
        private T RequestWithOneRetry<T>(Func<T> callToServer)
        {
            // Any exception triggers exactly one retry, not only authentication failures. A
            // non-idempotent call such as a delete or a group update may therefore reach the
            // server twice.
            try
            {
                return callToServer();
            }
            catch (Exception)
            {
                // The token is renewed before the second attempt, on the assumption that it may
                // have expired. If GetToken itself throws, that exception is the one the caller
                // sees.
                GetToken();
                // An exception from this second attempt goes straight to the caller.
                return callToServer();
            }
        }
    }
}
