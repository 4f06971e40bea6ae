/*
 * Hosts a notification list and a RIS text-message sender as a GisCore plugin. NotifyEvent
 * enqueues incoming events. A background worker started in OnImportsSatisfied drains that queue
 * and turns "Notification" events carrying "type" and "text" data into NotificationModel entries
 * in Notifications. Initialized wires the ribbon button to open the messenger window and
 * configures the HTTP client. SendMessage posts TextMessage with the configured register number
 * and reports the outcome by raising a Notification event through the event manager, the same kind
 * of event the worker turns into list entries.
 */
using GisCore;
using GisCore.ApplicationManager;
using GisCore.PluginInterfaces;
using GisCore.PluginProperties;
using GisCore.Model;
using GisCore.Utils;
using NLog;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using GisCore.Collections;
using System.Collections.Concurrent;
using NotificationPlugin.Windows;
using System.Net.Http;
using NotificationPlugin.DTO;
using NotificationPlugin.MenuItems;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using GisCore.WPF;
using NotificationPlugin.Model;

namespace NotificationPlugin
{
    [Export]
    public class NotificationPlugin : SinglePlugin, INotifyPropertyChanged
    {
        /// <summary>
        /// This name is used for registration, raising and filtering, so all three must stay
        /// identical.
        /// </summary>
        private const string NotificationMsg = "Notification";
        /// <summary>
        /// RIS service constants
        /// </summary>
        private const string Url = "https://services.example/dispatching/clientservices/prod/";
        private const string Login = "<login>";
        private const string Password = "<password>";

        [Import]
        private IMapPlugin _mapWindow;
        [Import]
        private IControlManager _controlManager;
        [Import]
        private NotificationWindow _notificationWindow;
        [Import]
        private NotificationPluginProperties _properties;

        private BackgroundWorker _bgWorker;
        private DispatchingObservableCollection<NotificationModel> _notifications;
        private NotificationModel _notificationModel;

        [Import]
        private RisMessengerWindow _risMessengerWindow;
        /// <summary>
        /// The import uses the interface contract that ClientServicesSecureClient is exported
        /// under.
        /// </summary>
        [Import(typeof(IClientServicesClient))]
        private ClientServicesSecureClient _client;


        private RadRibbonButton _sendRisRibbonButton;

        private String _textMessage;

        public event PropertyChangedEventHandler PropertyChanged;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A FIFO queue that is safe across threads, so NotifyEvent can run on any thread while the
        /// worker consumes.
        /// </summary>
        private BlockingCollection<PluginEvent> _queue = new BlockingCollection<PluginEvent>(new ConcurrentQueue<PluginEvent>());

        public DispatchingObservableCollection<NotificationModel> Notifications
        {
            get
            {
                return _notifications;
            }
            set
            {
                _notifications = value;
                this.PropertyChanged.Raise(() => this.Notifications);
            }
        }

        public NotificationPluginProperties Properties
        {
            get
            {
                return _properties;
            }

        }

        /// <summary>
        /// Only requests cancellation. The worker notices within about a second because each
        /// TryTake waits at most 1000 ms.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_bgWorker != null)
                _bgWorker.CancelAsync();
        }

        public override void OnImportsSatisfied()
        {
            // The collection is created before the worker starts, so ProcessNotifyEvent never adds
            // to a null list.
            _notifications = new DispatchingObservableCollection<NotificationModel>();

            _eventManager.RegisterEvent(this, NotificationMsg);

            // spustění vlákna zpracování fronty událostí pluginu
            _bgWorker = new BackgroundWorker();
            _bgWorker.WorkerSupportsCancellation = true;
            _bgWorker.DoWork += WorkerDoWork;
            // The worker drains _queue for the lifetime of the plugin; Dispose cancels it.
            _bgWorker.RunWorkerAsync();

            OnImportsSatisfiedRisMessages();
        }

        public override void Initialized()
        {
            _notificationModel = new NotificationModel();

            InitializedRis();
        }

        /// <summary>
        /// Nulls are rejected here because the worker reads pluginEvent.Name outside its try block.
        /// </summary>
        public override void NotifyEvent(IPluginInfo sender, PluginEvent e)
        {
            if (e == null)
                throw new ArgumentException("PluginEvent can't be null");

            _queue.Add(e);
        }

        public override string Title
        {
            get { return "Notifikace"; }

        }

        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            Logger.Debug("Started");
            var worker = sender as BackgroundWorker;
            if (worker == null)
            {
                Logger.Fatal("Method has been called unexpectally");
                return;
            }

            while (!worker.CancellationPending)
            {
                PluginEvent pluginEvent;

                // The 1000 ms timeout makes an idle loop recheck CancellationPending once per
                // second.
                if (_queue.TryTake(out pluginEvent, 1000))
                {
                    // Other event names are dropped here, so ProcessNotifyEvent only ever receives
                    // NotificationMsg from this loop.
                    if (pluginEvent.Name != NotificationMsg) continue;
                    // A failing event is logged and the loop carries on, so one bad event doesn't
                    // stop the worker.
                    try
                    {
                        ProcessNotifyEvent(pluginEvent);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex,
                            string.Format("Event processing failed: {0}", pluginEvent.Name));
                    }
                }
            }

            Logger.Debug("Ended");
        }

        private void ProcessNotifyEvent(PluginEvent pluginEvent)
        {
            Logger.Debug("Started");
            NotificationModel notification;
            switch (pluginEvent.Name)
            {
                case NotificationMsg:
                    
                    // An event missing either key adds no entry. The values are cast with "as", so
                    // a non-string value becomes null text instead of throwing.
                    if (!pluginEvent.Data.ContainsKey("type") || !pluginEvent.Data.ContainsKey("text"))
                        return;
                        // TimeMessage records the time of processing, not the time the event was
                        // raised.
                        notification = new NotificationModel
                        {
                            TypeMessage = pluginEvent.Data["type"] as String,
                            TextMessage = pluginEvent.Data["text"] as String,
                            TimeMessage = DateTime.Now
                        };
                        Notifications.Add(notification);
                    break;
                default:
                    throw new PluginEventException("Unhandled event");
            }
            Logger.Debug("Ended");
        }

        /// <summary>
        /// The keys match those ProcessNotifyEvent requires. SendMessage passes "E" for failure and
        /// "I" for success.
        /// </summary>
        private void SendNotify(string type, string text)
        {
            Logger.Debug("Started");
            PluginEvent notification = new PluginEvent(NotificationMsg);
            notification.Data.Add("type", type);
            notification.Data.Add("text", text);
            _eventManager.RaiseEvent(this, notification);
            Logger.Debug("ended");
        }

        /// <summary>
        /// SendMessageCmd can execute only while this is neither null nor empty.
        /// </summary>
        public string TextMessage
        {
            get { return _textMessage; }
            set
            {
                _textMessage = value;
                this.PropertyChanged.Raise(() => TextMessage);
            }
        }

        #region RIS Messages

        public void OnImportsSatisfiedRisMessages()
        {

        }
        public void InitializedRis()
        {
           
           // The controls are wired before the client is configured. The button only opens the
           // window, so no request can start from it during this call.
           InitializedRisControls();
            // RIS_URL overrides the constant only when the variable is absent (null). A set but
            // empty value is passed on, and new Uri rejects it.
            _client.Initialize(Environment.GetEnvironmentVariable("RIS_URL") ?? Url, Login, Password);

        }

        /// <summary>
        /// inicializace ovladacich prvku
        /// </summary>
        private void InitializedRisControls()
        {
            // If the registered control is missing or isn't a RadRibbonButton, the button is left
            // without a command.
            var menuControl = _controlManager.GetMenuControl(typeof(SendRisRibbonButton)) as SendRisRibbonButton;
            if (menuControl != null)
            {
                _sendRisRibbonButton = menuControl.Control as RadRibbonButton;
                if (_sendRisRibbonButton != null)
                    _sendRisRibbonButton.Command = new RelayCommand(param => _risMessengerWindow.Show());

            }
        }

        private void SendMessage()
        {
            Logger.Debug("Started - send message to RIS");
            try
            {
                // With T as HttpResponseMessage, a success returns a non-null response. A 401
                // throws into the catch, and any other failure status returns null, which selects
                // the failure branch below.
                var responseMessage = _client.CallPost<HttpResponseMessage>("api/textmessage", new TextMessageDTO() { RegisterNumber = _properties.RegisterNumber, Text = TextMessage });


                if (responseMessage == null)
                {
                    MessageBoxHelper.ShowInfoMB("Zprávu se nepodařilo odeslat.", "Zpráva RIS");
                    SendNotify("E", "Zprávu se nepodařilo odeslat.");
                }
                else
                    SendNotify("I", "Zpráva: "+TextMessage);
                // The window closes after both the failure and the success notification.
                _risMessengerWindow.Close();

            }
            catch (Exception ex)
            {
                // Any exception takes this path, including a 401 or an AggregateException from the
                // blocked request. It returns before the "Ended" log.
                MessageBoxHelper.ShowErrorMB("Zprávu se nepodařilo odeslat.", "Zpráva RIS");
                SendNotify("E", "Zprávu se nepodařilo odeslat.");
                _risMessengerWindow.Close();
                Logger.Fatal(ex, ex.Message);
                return;
            }

            Logger.Debug("Ended");
        }
        #endregion

        #region Commands

        private RelayCommand _sendMessageCmd;

        public ICommand SendMessageCmd
        {
            get
            {
                // The command is created once on first read. Its CanExecute mirrors the
                // TextMessage check.
                if (_sendMessageCmd == null)
                    _sendMessageCmd = new RelayCommand(param => SendMessage(), param => !string.IsNullOrEmpty(TextMessage));
                return _sendMessageCmd;
            }
        }
        #endregion


    }


}
