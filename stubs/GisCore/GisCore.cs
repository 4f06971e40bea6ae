// Stand-in for the host's API library GisCore (namespace GisCore): only the members that
// NotificationPlugin calls or overrides.
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media.Imaging;
using GisCore.ApplicationManager;
using GisCore.Model;

namespace GisCore
{
    public interface IPluginInfo
    {
        string Title { get; }
    }

    /// <summary>
    /// A plug-in: the host finds it through this inherited export, hands in the event manager,
    /// then calls Initialized once every part is composed.
    /// </summary>
    [InheritedExport(typeof(SinglePlugin))]
    public abstract class SinglePlugin : IPluginInfo, IPartImportsSatisfiedNotification, IDisposable
    {
        [Import]
        protected PluginEventManager _eventManager;

        public abstract string Title { get; }

        public abstract void OnImportsSatisfied();

        public abstract void Initialized();

        public abstract void NotifyEvent(IPluginInfo sender, PluginEvent e);

        public void Dispose()
        {
            Dispose(true);
        }

        protected abstract void Dispose(bool disposing);
    }

    public interface IPluginWindow
    {
        bool IsMap { get; }
        string Title { get; }
        string Description { get; }
        BitmapSource Icon { get; }
        string Id { get; }
    }

    public enum MenuControlType
    {
        Ribbon
    }

    public class MenuControlRegistration
    {
        public string Path { get; set; }
        public int Index { get; set; }
        public MenuControlType MenuType { get; set; }
    }

    /// <summary>
    /// A control that a plug-in adds to the host's menus; the host registers it through Register.
    /// </summary>
    [InheritedExport(typeof(MenuControl))]
    public abstract class MenuControl
    {
        public FrameworkElement Control { get; private set; }

        public MenuControlRegistration Register()
        {
            Control = GetRegistrationControl();
            return GetRegistration();
        }

        protected abstract MenuControlRegistration GetRegistration();

        protected abstract FrameworkElement GetRegistrationControl();
    }

    public interface IClientServicesClient
    {
        void Initialize(string baseAddress, string userName, string password);
        T CallGet<T>(string url, object parameter);
        T CallPost<T>(string url, object parameter);
        T CallPut<T>(string url, object parameter);
        T CallDelete<T>(string url, object parameter);
    }

    public class PluginEventException : Exception
    {
        public PluginEventException(string message)
            : base(message)
        {
        }
    }

    public static class PropertyChangedExtensions
    {
        /// <summary>
        /// Raises PropertyChanged for the property that the lambda reads, with the object it reads
        /// it from as sender; nothing happens without a handler.
        /// </summary>
        public static void Raise<T>(this PropertyChangedEventHandler handler, Expression<Func<T>> property)
        {
            if (handler == null)
                return;
            var member = (MemberExpression)property.Body;
            var sender = ((ConstantExpression)member.Expression).Value;
            handler(sender, new PropertyChangedEventArgs(member.Member.Name));
        }
    }
}
