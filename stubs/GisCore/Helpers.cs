// Stand-in for the host's API library GisCore: the plug-in interfaces, plug-in settings, message
// boxes, the dispatching collection and the command that NotificationPlugin uses.
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GisCore.PluginInterfaces
{
    public interface IMapPlugin
    {
    }
}

namespace GisCore.PluginProperties
{
    public abstract class APluginProperties<T>
    {
        public abstract IPluginInfo GetPluginInfo();

        public abstract UserControl GetControl();
    }
}

namespace GisCore.Utils
{
    public static class MessageBoxHelper
    {
        public static void ShowInfoMB(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void ShowErrorMB(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}

namespace GisCore.Collections
{
    /// <summary>
    /// Brings an Add made on another thread to the thread that created the collection; where that
    /// thread had no SynchronizationContext, it adds in place.
    /// </summary>
    public class DispatchingObservableCollection<T> : ObservableCollection<T>
    {
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        protected override void InsertItem(int index, T item)
        {
            if (_context == null || _context == SynchronizationContext.Current)
                base.InsertItem(index, item);
            else
                _context.Send(state => base.InsertItem(index, item), null);
        }
    }
}

namespace GisCore.WPF
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
