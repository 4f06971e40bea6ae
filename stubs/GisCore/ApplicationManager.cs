// Stand-in for the host's API library GisCore: the application manager's control manager
// interface, the event manager the host hands to every plug-in, and the plug-in event.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using GisCore.Model;

namespace GisCore.ApplicationManager
{
    public interface IControlManager
    {
        /// <summary>
        /// The registered MenuControl of that type, or null.
        /// </summary>
        MenuControl GetMenuControl(Type type);
    }

    /// <summary>
    /// Routes a raised event to every plug-in registered for its name, the sender included.
    /// </summary>
    [Export]
    public class PluginEventManager
    {
        private readonly Dictionary<string, List<SinglePlugin>> _plugins = new Dictionary<string, List<SinglePlugin>>();

        public void RegisterEvent(SinglePlugin plugin, string name)
        {
            lock (_plugins)
            {
                if (!_plugins.ContainsKey(name))
                    _plugins[name] = new List<SinglePlugin>();
                _plugins[name].Add(plugin);
            }
        }

        public void RaiseEvent(IPluginInfo sender, PluginEvent e)
        {
            List<SinglePlugin> plugins;
            lock (_plugins)
            {
                if (!_plugins.TryGetValue(e.Name, out plugins))
                    return;
                plugins = new List<SinglePlugin>(plugins);
            }
            foreach (var plugin in plugins)
                plugin.NotifyEvent(sender, e);
        }
    }
}

namespace GisCore.Model
{
    public class PluginEvent
    {
        public PluginEvent(string name)
        {
            Name = name;
            Data = new Dictionary<string, object>();
        }

        public string Name { get; private set; }

        public Dictionary<string, object> Data { get; private set; }
    }
}
