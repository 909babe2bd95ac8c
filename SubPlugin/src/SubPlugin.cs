/*
 * Runs the plugin's startup and shutdown and holds the settings that startup fills in. Run retries
 * one fixed sequence until it succeeds or CanRun turns false. The sequence is: resolve file paths,
 * get the hardware id, read the config file, fetch remote log settings, load the PIN, check the
 * network, check registration and credentials, and synchronize sections. It then starts the
 * background sync tasks, the action queue subscription and the reserve and order observers. The
 * public static fields share these results and run flags. Dispose clears the flags, cancels the
 * token, waits for both sync tasks and only then shuts the gRPC channel down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using Com.Zenretec.Platform.Protobuf.Dto.Output;
using static Com.Zenretec.Platform.Protobuf.Service.PluginManagementService;
using Google.Protobuf.WellKnownTypes;
using GuestMe.Plugin;
using Grpc.Core;
using Newtonsoft.Json;
using PhoneNumbers;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Editors;
using Resto.Front.Api.Extensions;
using SubPlugin.Action;
using SubPlugin.Action.Handlers;
using SubPlugin.Config;
using SubPlugin.Exceptions;
using SubPlugin.Services;
using SubPlugin.Utils;
using OperationServiceExtensions = SubPlugin.Utils.OperationServiceExtensions;

namespace SubPlugin
{
  /// <summary>
  /// Instance members drive the lifecycle, while the static members keep process-wide state that
  /// lasts across retries of Run.
  /// </summary>
  [PluginLicenseModuleId(21005108)]
  public class SubPlugin : ISubPlugin, IDisposable
  {
    /// <summary>
    /// Defaults until FillParamsFromConfigFile overwrites both levels with the values from the
    /// config file.
    /// </summary>
    public static LogLevel SubPluginLogLevel = LogLevel.Debug;
    public static LogLevel SubPluginRemoteLogLevel = LogLevel.Warn;
    private const string ConfigFile = "subPluginConfig.json";
    private const string PinFile = "authConfig.json";
    /// <summary>
    /// Paths are joined with a literal backslash, so they follow the Windows path format.
    /// </summary>
    private const string Delimiter = "\\";
    /// <summary>
    /// Stays false until CheckRegistration gets a positive answer from PinRegister.CheckRegister.
    /// </summary>
    public static bool IsRegistered;
    /// <summary>
    /// Built as "host:port" from the config file; for example, Host "backend" and Port 9090 give
    /// "backend:9090".
    /// </summary>
    public static string CoreAddress;
    public static bool IsSslActive;
    /// <summary>
    /// Read from the registry, or generated and stored there on the first run; it is also sent as
    /// metadata on gRPC calls.
    /// </summary>
    public static string HwId;
    /// <summary>
    /// Stays null when neither the registry nor the PIN file provides a value.
    /// </summary>
    public static string Pin;

    /// <summary>
    /// Condition of the retry loop in Run; Dispose(true) sets it to false.
    /// </summary>
    public static bool CanRun = true;
    /// <summary>
    /// This flag and the next are cleared by Dispose(true) before it waits for the two sync tasks.
    /// </summary>
    public static bool CoreReserveSenderRun = true;
    public static bool CoreItemSenderRun = true;

    /// <summary>
    /// Recomputed by SetPluginPaths in both constructors and on every pass of Run.
    /// </summary>
    public static string FullConfigFilePath;
    public static string FullPinFilePath;
    private static bool _isNativeDnsResolution;
    private static bool _exportDataOnStartup;
    /// <summary>
    /// Kept so that Dispose can block until both sync loops have ended.
    /// </summary>
    private Task _coreSyncServiceTask;
    private Task _coreSyncItemServiceTask;

    /// <summary>
    /// Cancelled in Dispose; its token is the one handed to the action subscriber.
    /// </summary>
    private readonly CancellationTokenSource _cts = new CancellationTokenSource();

    /// <summary>
    /// Test constructor: switches LogUtils into test mode and registers no plugin menu buttons.
    /// </summary>
    public SubPlugin(bool isTestMode)
    {
      LogUtils.IsTestMode = isTestMode;
      LogUtils.LogInfo("TEST MODE - Create GuestMe SubPlugin");
      SetPluginPaths();
    }

    /// <summary>
    /// Adds two buttons to the host plugins menu. Each callback passes the first item of its
    /// argument tuple to a popup: one opens PinConfigService and the other opens PinRegister.
    /// </summary>
    public SubPlugin()
    {
      LogUtils.LogInfo("Create GuestMe SubPlugin");
      SetPluginPaths();
      PluginContext.Operations.AddButtonToPluginsMenu(
        "Настройка пользователя GuestMe",
        x => new PinConfigService().ShowPinRegisterPopup(x.Item1));

      PluginContext.Operations.AddButtonToPluginsMenu(
        "Подключение GuestMe",
        x => new PinRegister().ShowPinRegisterPopup(x.Item1));
    }

    /// <summary>
    /// Blocks the calling thread until startup succeeds or CanRun becomes false. Each pass repeats
    /// every step from the start, so a step that failed earlier gets re-run.
    /// </summary>
    public void Run()
    {
      while (CanRun)
      {
        try
        {
          SetPluginPaths();

          Version version = GetType().Assembly.GetName().Version;
          LogUtils.LogInfo(string.Format("Initializing SubPlugin version {0}", version));

          // Must come before SetLogSettings and the service constructors, which all use HwId.
          HwId = GetHardwareId();
          LogUtils.LogInfo("GET HARDWARE ID -------------------- OK");

          // A missing config file throws FileNotFoundException, which reaches the generic handler
          // and is retried after 30 seconds. CoreAddress and the DNS setting must be set before
          // SetLogSettings makes its first gRPC call.
          FillParamsFromConfigFile();
          // Never throws: after three failed attempts it returns and leaves the UDP log target
          // unchanged.
          SetLogSettings();
          LogUtils.LogInfo("FILL PARAMS FROM CONFIG FILE -------------------- OK");

          // When the registry holds no PIN and the PIN file is missing, this throws and the whole
          // pass is retried.
          FillPin();
          
          if (_exportDataOnStartup)
          {
            DebugExportService.RunExport();
          }

          // The same instance is reused below for the background check loop.
          var networkCheckService = new NetworkCheckService();
          if (!networkCheckService.IsNetworkAvailable())
          {
            throw new NetworkIsNotAvailableException();
          }

          // Throws InvalidOperationException when not registered, which leads to the 60 second
          // wait. Any other InvalidOperationException thrown during the pass takes that same
          // branch.
          CheckRegistration(version);

          // Its only observable effect here is whether GetCredentials throws; an exception sends
          // the pass into the retry handlers.
          CheckPin();

          //Инициализация секций при старте
          SynchronizeSections();

          // Each sync service runs on the thread pool, and its task is stored so Dispose can wait
          // for it.
          var senderRunner = new CoreSyncReserveService(HwId);
          LogUtils.LogInfo("PREPARE TO START SYNC SERVICE -------------------- OK");
          _coreSyncServiceTask = Task.Run(() => senderRunner.Run());
          LogUtils.LogInfo("SYNC SERVICE START -------------------- OK");

          var coreSyncItemService = new CoreSyncItemService(HwId);
          LogUtils.LogInfo("PREPARE TO START ITEM SYNC SERVICE -------------------- OK");
          _coreSyncItemServiceTask = Task.Run(() => coreSyncItemService.Run());
          LogUtils.LogInfo("ITEM SYNC SERVICE START -------------------- OK");

          LogUtils.LogInfo("PREPARE TO CONNECT FOR BACKEND QUEUE -------------------- OK");
          // Receives the cancellation token that Dispose cancels.
          var queueConnector = new ActionSubscriber(HwId);
          queueConnector.SubscribeAsync(_cts.Token);
          LogUtils.LogInfo("CONNECT FOR BACKEND QUEUE -------------------- OK");

          // This task is not stored, so Dispose does not wait for it.
          Task.Run(() => networkCheckService.Run());

          // Observers are attached only after every earlier step has succeeded, so no reserve or
          // order events are forwarded before startup completes.
          PluginContext.Notifications.ReserveChanged.Subscribe(new EventReserveObserver());
          PluginContext.Notifications.OrderChanged.Subscribe(new EventOrderObserver());
          EventReducerService.Run();
          EventSenderService.Run();

          LogUtils.LogInfo("CREATED OBSERVER FOR RESERVE AND ORDER EVENTS");
          LogUtils.LogInfo("READY TO WORK!");
          // Leaves the retry loop once startup has fully succeeded.
          break;
        }
        catch (InvalidOperationException)
        {
          LogUtils.LogInfo("Plugin not registered. HwId: " + HwId + ", BackEnd gRPC address: " + CoreAddress);
          Thread.Sleep(60000);
          continue;
        }
        catch (NetworkIsNotAvailableException)
        {
          LogUtils.LogWarn("Network is not available, wait 30 sec");
          Thread.Sleep(30000);
          continue;
        }
        catch (RpcException rpcException) when (rpcException.StatusCode == StatusCode.Unavailable)
        {
          LogUtils.LogError("GRPC services is unavailable, wait 30 sec");
          Thread.Sleep(30000);
          continue;
        }
        catch (Exception exception)
        {
          LogUtils.LogError(string.Format("Error in StartUp e = {0}, Trace = {1}", exception,
            exception.StackTrace));
          Thread.Sleep(30000);
          continue;
        }
      }
    }

    /// <summary>
    /// Builds the registration payload from the host restaurant and from assembly versions found by
    /// substring match among the loaded assemblies. A missing host assembly reports major and minor
    /// 0, and a missing loader assembly gives a null version string. Optional restaurant fields are
    /// replaced with empty strings, because generated protobuf string setters reject null.
    /// </summary>
    private static void CheckRegistration(Version version)
    {
      LogUtils.LogDebug("Start checking registration");
      var restaurant = PluginContext.Operations.GetHostRestaurant();

      var appDomainAssemblies = AppDomain.CurrentDomain.GetAssemblies();

      var hostModule = Array.Find(appDomainAssemblies, x => x.FullName.Contains("Resto.Front.Api.Host"));
      LogUtils.LogInfo($"Host version: {hostModule?.GetName().Version}");
      var loaderModule = Array.Find(appDomainAssemblies, x => x.FullName.Contains("GuestMe.Plugin"));

      PluginInfoInDtoV1 pluginInfo = new PluginInfoInDtoV1
      {
        CompanyName = restaurant.CompanyName,
        HostMajorVersion = hostModule?.GetName().Version?.Major ?? default,
        HostMinorVersion = hostModule?.GetName().Version?.Minor ?? default,
        LoaderAssemblyVersion = loaderModule?.GetName().Version?.ToString(),
        AssemblyVersion = version?.ToString(),
        Uid = restaurant.IikoUid,
        TaxNumber = restaurant.TaxId ?? string.Empty,
        CrmId = restaurant.CrmId?.ToString()
        ?? string.Empty,
        Address = restaurant.Address ?? string.Empty,
        CurrencyIsoName = restaurant.Currency?.IsoName ?? string.Empty
      };

      // The result is also kept in the static IsRegistered field.
      IsRegistered = PinRegister.CheckRegister(pluginInfo);

      if (!IsRegistered)
        throw new InvalidOperationException("Plugin not registered");

      LogUtils.LogDebug("End checking registration");
    }

    /// <summary>
    /// Makes the credential check a required startup step whose failure triggers a retry.
    /// </summary>
    private static void CheckPin()
    {
      PluginContext.Operations.GetCredentials();
    }

    /// <summary>
    /// Derives both file paths from the folder of the executing assembly. For example, folder D:\P
    /// gives D:\P\subPluginConfig.json and D:\P\authConfig.json. If the folder cannot be
    /// determined, it throws ApplicationException.
    /// </summary>
    private static void SetPluginPaths()
    {
      var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      if (string.IsNullOrEmpty(directory))
      {
        throw new ApplicationException("Can`t get Plugin directory");
      }

      LogUtils.LogInfo("Plugin directory path: " + directory);

      FullConfigFilePath = directory + Delimiter + ConfigFile;
      FullPinFilePath = directory + Delimiter + PinFile;
    }

    /// <summary>
    /// Queues a sample create-booking action on a handler built over a loopback gRPC utility. The
    /// sample has ten tables with fresh GUID ids, booking id 100500, 2 persons, duration 10 and the
    /// current time in seconds.
    /// </summary>
    public void WindowTest()
    {
      var handler = new CreateReserveActionHandler(new Http.GrpcUtils("http://127.0.0.1"));

      handler.QueueWindow(new PlatformActionOutDtoV1
      {
        CreateBooking = new BookingCreateOutDtoV1
        {
          Tables =
          {
            new List<TableOutDtoV1>
            {
              new TableOutDtoV1 {Capacity = 2, Number = 1, Hall = "hall", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 2, Number = 2, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 2, Number = 3, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 2, Number = 4, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 2, Number = 5, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 4, Number = 6, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 4, Number = 7, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 6, Number = 8, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 6, Number = 9, Hall = "hall1", Id = Guid.NewGuid().ToString()},
              new TableOutDtoV1 {Capacity = 6, Number = 10, Hall = "hall1", Id = Guid.NewGuid().ToString()}
            }
          },
          Id = 100500,
          Persons = 2,
          Duration = 10,
          Date = DateTimeUtil.GetSecondsFromDateTime(DateTime.Now)
        }
      });
    }

    /// <summary>
    /// Reports FluentWPF.dll as the only extra library name.
    /// </summary>
    public List<string> GetDllNamesToLoad()
    {
      return new List<string> {"FluentWPF.dll"};
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Makes up to three attempts to get the UDP log server host and port. Unavailable and Unknown
    /// statuses wait 10 seconds and other errors wait 5, so the worst case adds about 25 seconds of
    /// sleep before Run moves on.
    /// </summary>
    private static void SetLogSettings()
    {
      for (int retryCount = 1; retryCount <= 3; retryCount++)
      {
        try
        {
          LogUtils.LogInfo("Try get log settings from " + CoreAddress);
          var client = GrpcUtil.GetGrpcClient<PluginManagementServiceClient>(c =>
            new PluginManagementServiceClient(c));
          RemoteLoggingSettingsOutDtoV1 remoteLoggingSettingsOutDtoV1 =
            client.GetRemoteLoggingSettingsV1(new Empty(), MetaDataUtil.GetHwIdMetadata(HwId));
          UdpLogger.LogServerHost = remoteLoggingSettingsOutDtoV1.Ip;
          UdpLogger.LogServerPort = remoteLoggingSettingsOutDtoV1.Port;

          LogUtils.LogInfo(string.Format("Log settings set to host {0}, port {1}", UdpLogger.LogServerHost,
            UdpLogger.LogServerPort));
          break;
        }
        catch (RpcException e) when (e.StatusCode == StatusCode.Unavailable || e.StatusCode == StatusCode.Unknown)
        {
          LogUtils.LogError("Error occured when try get log settings. " + string.Format(
            "Retry count: {0}. GRPC services is unavailable, wait 10 sec", retryCount));
          Thread.Sleep(10000);
        }
        catch (Exception ex)
        {
          LogUtils.LogError("Some error occured when try get log settings. " + string.Format(
            "Retry count: {0}. {1}, {2}, {3}", retryCount, ex.GetType(), ex.Message, ex.StackTrace));
          Thread.Sleep(5000);
        }
      }
    }

    /// <summary>
    /// Blocks until section synchronization finishes, passing 3 as its argument. Any failure,
    /// including the AggregateException raised by Wait, becomes an ArgumentException, so Run
    /// retries after 30 seconds. Schema images are uploaded only after a successful sync, and this
    /// method does not wait for that upload.
    /// </summary>
    private static void SynchronizeSections()
    {
      LogUtils.LogDebug("Start synchronization sections");
      var sectionService = new SectionService();
      try
      {
        sectionService.SynchronizeSectionsAsync(3).Wait();
      }
      catch (Exception)
      {
        throw new ArgumentException("Synchronization restaurant sections with schema definitions failed.");
      }

      sectionService.UploadSchemaImagesAsync();
    }

    /// <summary>
    /// Looks up the guest by phone and creates one when none exists. An existing guest is updated
    /// when the name differs (ordinal comparison) or when any main phone differs from the requested
    /// phone. It throws ArgumentException if no guest can be found by that phone afterwards.
    /// </summary>
    public static IClient GetOrCreatePluginClient(PlatformActionOutDtoV1 requestDto)
    {
      var phone = requestDto.CreateBooking.Phone;

      IClient client = PluginContext.Operations.TryGetClientByPhone(phone, PluginContext.Operations.GetCredentials());

      // The first name is trimmed before joining and the whole result is trimmed again; first name
      // " Ann " with an empty last name gives "Ann".
      var name = (requestDto.CreateBooking.FirstName.Trim() + " " + requestDto.CreateBooking.LastName).Trim();

      if (client == null)
      {
        var phoneDto = new PhoneDto()
        {
          PhoneValue = phone,
          IsMain = true,
        };

        client = PluginContext.Operations.CreateClient(Guid.NewGuid(), name, new List<PhoneDto>() {phoneDto}, null,
          DateTime.Now, PluginContext.Operations.GetCredentials());
        LogUtils.LogInfo("Creating new client with name = " + name + ", phone = " + phone);
      }
      else
      {
        PhoneNumberUtil numberUtil = PhoneNumberUtil.GetInstance();
        // This compares the raw requested phone with the stored values, so a difference in
        // formatting alone counts as a new main phone.
        bool hasNewMainPhone = client.Phones.Any(p =>
          p.IsMain && !string.Equals(phone, p.Value));
        if (!string.Equals(client.Name, name) || hasNewMainPhone)
        {
          IEditSession editSession = PluginContext.Operations.CreateEditSession();

          try
          {
            // Rebuilds the phone list from the existing phones only. Each number is parsed with
            // the RU default region and formatted as E.164, for example "8 (900) 000-00-00"
            // becomes "+79000000000". A phone is marked main only if it equals the requested
            // phone.
            var phones = client.Phones.Select(
              p =>
              {
                var formatPhone = numberUtil.Format(numberUtil.Parse(p.Value, "RU"),
                  PhoneNumberFormat.E164);
                return new PhoneDto {IsMain = string.Equals(phone, formatPhone), PhoneValue = formatPhone};
              }).ToList();
            editSession.ChangeClientPhones(phones, client);
            var phonesInfo = string.Join(", ", phones.Select(p => $"(Phone: {p.PhoneValue}, Main: {p.IsMain})"));
            LogUtils.LogInfo(
              $"Updating client with ID = {client.Id} set Phones = [{phonesInfo}]");
          }
          catch (Exception e)
          {
            // A phone parsing or edit failure is only logged, so the name change below is still
            // submitted.
            LogUtils.LogError(
              $"Error during updating phones for clint ID = {client.Id}, " +
              "Phone = " + phone + ". Error: " + e.Message);
          }

          editSession.ChangeClientName(name, client);
          LogUtils.LogInfo($"Updating client with ID = {client.Id} set Name = {name}");
          SubmitChanges(editSession);

          // Fetched again so that the caller gets the guest state after the submit.
          client = PluginContext.Operations.TryGetClientByPhone(phone, PluginContext.Operations.GetCredentials());
        }
      }

      if (client == null)
      {
        throw new ArgumentException("in GetOrCreatePluginClient Client = null");
      }

      return client;
    }

    /// <summary>
    /// Credentials are fetched at call time for every submit.
    /// </summary>
    public static void SubmitChanges(IEditSession editSession)
    {
      PluginContext.Operations.SubmitChanges(editSession, PluginContext.Operations.GetCredentials());
    }

    /// <summary>
    /// An empty or whitespace registry value counts as absent and causes a new id to be created.
    /// Errors are logged at trace level and rethrown into Run's generic retry.
    /// </summary>
    private static string GetHardwareId()
    {
      try
      {
        var hwId = RegUtils.ReadHwId();
        return string.IsNullOrWhiteSpace(hwId) ? RegUtils.CreateAndWriteHwId() : hwId;
      }
      catch (Exception e)
      {
        LogUtils.LogTrace("Can't get hardware e = " + e.Message);
        throw;
      }
    }

    /// <summary>
    /// Reads the JSON config into the static connection, TLS, DNS, export and log-level settings.
    /// When the file is missing, the exception message carries a serialized default configuration
    /// as a template.
    /// </summary>
    private static void FillParamsFromConfigFile()
    {
      var fileConfigPath = FullConfigFilePath;

      LogUtils.LogInfo("Try fill params from config from " + fileConfigPath);

      if (!File.Exists(fileConfigPath))
      {
        var notFoundException = new FileNotFoundException("Config file not found on " + fileConfigPath +
                                                          ", Example to create " +
                                                          JsonConvert.SerializeObject(
                                                            new SubPluginConfiguration()));
        LogUtils.LogConfigurationError(notFoundException);
        LogUtils.LogInfo("FILL PARAMS FROM CONFIG FILE -------------------- FAIL");
        throw notFoundException;
      }

      var fileText = File.ReadAllText(fileConfigPath);
      var subPluginConfig = JsonConvert.DeserializeObject<SubPluginConfiguration>(fileText);

      CoreAddress = subPluginConfig.Host + ":" + subPluginConfig.Port;
      IsSslActive = subPluginConfig.TlsEnabled;
      _isNativeDnsResolution = subPluginConfig.NativeDnsResolution;
      _exportDataOnStartup = subPluginConfig.ExportDataOnStartup;
      if (_isNativeDnsResolution)
      {
        // Set as a process environment variable so that the gRPC core library picks the native
        // resolver when it resolves names.
        Environment.SetEnvironmentVariable("GRPC_DNS_RESOLVER", "native");
        LogUtils.LogInfo("Set env GRPC_DNS_RESOLVER=native");
      }
      else
      {
        LogUtils.LogInfo("Used default gRPC DNS resolver");
      }
      LogUtils.LogInfo("Set CoreAddress to " + CoreAddress);
      SubPluginLogLevel = subPluginConfig.LogLevel;
      LogUtils.LogInfo($"Set SubPlugin LogLevel to {subPluginConfig.LogLevel}");
      SubPluginRemoteLogLevel = subPluginConfig.RemoteLogLevel;
      LogUtils.LogInfo($"Set SubPlugin RemoteLogLevel to {subPluginConfig.RemoteLogLevel}");
    }

    /// <summary>
    /// The registry takes precedence. A PIN found only in the file is written to the registry so
    /// the next start reads it from there. An empty PIN in the file leaves Pin unchanged and only
    /// logs a warning.
    /// </summary>
    private static void FillPin()
    {
      var regPin = RegUtils.ReadPinId();

      if (!string.IsNullOrEmpty(regPin))
      {
        Pin = regPin;
        LogUtils.LogInfo("PluginUserPin has been read from the registry");

        LogUtils.LogInfo("Set PluginUserPin");

        return;
      }

      LogUtils.LogInfo("PluginUserPin not found in registry, try read from file");

      var pin = ReadPinFromConfig();

      if (string.IsNullOrEmpty(pin))
      {
        LogUtils.LogWarn("PluginUserPin not found in config file: " + FullPinFilePath);

        return;
      }

      Pin = pin;

      LogUtils.LogInfo("PluginUserPin has been read from the config file");

      LogUtils.LogInfo("Set PluginUserPin");

      RegUtils.CreateAndWritePin(pin);

      LogUtils.LogInfo("PluginUserPin has been set to registry");
    }

    /// <summary>
    /// Throws when the file is missing, with a sample PIN JSON in the message. Otherwise it returns
    /// the deserialized PluginUserPin, which may be null or empty.
    /// </summary>
    private static string ReadPinFromConfig()
    {
      var pinPath = FullPinFilePath;

      LogUtils.LogInfo("Try fill pin from " + pinPath);

      if (!File.Exists(pinPath))
      {
        var notFoundException = new FileNotFoundException("Pin file not found on " + pinPath + ", Example to create " +
                                                           JsonConvert.SerializeObject(
                                                             new PinConfig {PluginUserPin = "1234"}));
        LogUtils.LogConfigurationError(notFoundException);
        throw notFoundException;
      }

      var pinFileText = File.ReadAllText(pinPath);
      var pinConfig = JsonConvert.DeserializeObject<PinConfig>(pinFileText);
      return pinConfig.PluginUserPin;
    }

    /// <summary>
    /// Order matters here. Flags are cleared and the token is cancelled first, then both sync tasks
    /// are awaited, and the gRPC channel is shut down last so the tasks end while it is still open.
    /// Tasks that Run never started are null and are skipped.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      LogUtils.LogInfo("Stopping GuestMe SubPlugin...");

      // Closes the WPF application, if one exists, through a dispatcher call.
      if (Application.Current != null)
      {
        Application.Current.Dispatcher.Invoke(() => { Application.Current.Shutdown(); });
      }

      CoreReserveSenderRun = !disposing;
      CoreItemSenderRun = !disposing;
      CanRun = !disposing;

      _cts.Cancel();

      LogUtils.LogDebug("Waiting for reserve sender stop...");
      _coreSyncServiceTask?.Wait();

      LogUtils.LogDebug("Waiting for item sender stop...");
      _coreSyncItemServiceTask?.Wait();
      LogUtils.LogInfo("GuestMe SubPlugin stopped.");

      GrpcUtil.ShutdownChannel();
    }
  }
}
