/*
 * Builds the mobile API client. The constructor creates a config, lets the caller's callback fill
 * it, and checks the host and application. It then creates an HTTP service and the per-area
 * services, and hands each area service this instance. Area services call back into the internal
 * Safe*, Upload and Download wrappers. Those wrappers forward to the HTTP service and pass this
 * object as its options, together with ProfileId and Config.
 */
using Demands.Mobile.Common;
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.OrgStructure.Employee;
using Demands.Mobile.Serivces;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Mobile;

public class DemandsClientMobileService : IHttpServiceOptions
{
    public DemandsClientMobileConfig Config { get; }
    public Guid? ProfileId { get; private set; }
    public Guid? ImpersontateId { get; }
    private IHttpService HttpService { get; }

    public ClientMobileEvents Events { get; }
    public IRequestObserver Observer { get; set; }

    public AttachmentClientMobileService Attachments { get; }
    public AutocompleteClientMobileService Autocompletes { get; }
    public AuthClientMobileService Auth { get; }
    public DiscussionClientMobileService Discussions { get; }
    public DocumentDetailsClientMobileService DocumentDetails { get; }
    public OrgStructureClientMobileService OrgStructure { get; }
    public SectionClientMobileService Sections { get; }
    public TagClientMobileService Tags { get; }
    public UserClientMobileService Users { get; }

    public DemandsClientMobileService SetProfile(ProfileMobileDTO profile)
    {
        // Only the Id of the profile is kept, and a null profile throws here.
        ProfileId = profile.Id;
        return this;
    }

    /// <summary>
    /// Each wrapper forwards its arguments unchanged to the HTTP service and adds this instance as
    /// the options argument. A null path is passed through as given.
    /// </summary>
    internal async Task<T> SafeGetJsonAsync<T>(string requestUri, object content = null, string path = null, CancellationToken? ct = null)
    {
        return await HttpService.SafeGetJsonAsync<T>(this, requestUri, content, path, ct);
    }

    internal async Task SafePostJsonAsync(string requestUri, object content = null, string path = null, CancellationToken? ct = null)
    {
        await HttpService.SafePostJsonAsync(this, requestUri, content, path, ct);
    }

    internal async Task<T> SafePostJsonAsync<T>(string requestUri, object content = null, string path = null, CancellationToken? ct = null)
    {
        return await HttpService.SafePostJsonAsync<T>(this, requestUri, content, path, ct);
    }

    internal async Task<T> UploadAsync<T>(string requestUri, string fileName, Stream fileBody, string path = null, CancellationToken? ct = default)
    {
        return await HttpService.UploadAsync<T>(this, requestUri, fileName, fileBody, path, ct);
    }

    internal async Task<FileMobileDTO> DownloadPostAsync(string requestUri, object content = null, string path = null, CancellationToken? ct = default)
    {
        return await HttpService.DownloadPostAsync(this, requestUri, content, path, ct);
    }

    internal async Task<FileMobileDTO> DownloadAsync(string requestUri, string path = null, CancellationToken? ct = default)
    {
        return await HttpService.DownloadAsync(this, requestUri, path, ct);
    }

    private static HttpClient CreateDefaultHttpClient()
    {
        // This client is used only when the config has no HttpClient, and its handler sends the
        // current user's default credentials.
        return new HttpClient(new HttpClientHandler()
        {
            UseDefaultCredentials = true
        });
    }

    public DemandsClientMobileService(Action<DemandsClientMobileConfig> buildConfig)
    {
        var config = new DemandsClientMobileConfig();

        // A null callback is allowed, but the config then keeps its defaults, so the host check
        // below throws.
        if (buildConfig != null)
        {
            buildConfig(config);
        }

        if (config.Host == null)
        {
            throw new ArgumentNullException("Не указан host web сервиса");
        }

        if (config.Application == null)
        {
            throw new ArgumentNullException("Не указано приложение, использующее API");
        }

        Config = config;

        // The observer is copied once. A later SetRequestObserver call on Config does not change
        // this property, which has its own public setter.
        Observer = Config.Observer;

        // The ??= also writes the default client back into Config.HttpClient, so Config and the
        // HTTP service hold the same client instance.
        HttpService = new HttpClientService(Config.HttpClient ??= CreateDefaultHttpClient());
        // At this point HttpService is already set for each area service that receives this
        // instance. Events stays null until the last line of the constructor.
        Users = new UserClientMobileService(this);
        Attachments = new AttachmentClientMobileService(this);
        Discussions = new DiscussionClientMobileService(this);
        DocumentDetails = new DocumentDetailsClientMobileService(this);
        Autocompletes = new AutocompleteClientMobileService(this);
        OrgStructure = new OrgStructureClientMobileService(this);
        Sections = new SectionClientMobileService(this);
        Tags = new TagClientMobileService(this);
        Auth = new AuthClientMobileService(this);
        Events = new ClientMobileEvents();
    }
}
