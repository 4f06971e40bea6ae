/*
 * Tests NotificationPlugin on its own. A subclass fills in the event manager and calls
 * OnImportsSatisfied as MEF would, and then events are fed both through PluginEventManager and
 * straight to NotifyEvent. A second test builds the plug-in bare to check the guard on the send
 * command.
 */
using System;
using System.Threading;
using GisCore.ApplicationManager;
using GisCore.Model;
using Xunit;

namespace NotificationPlugin.Tests
{
    public class NotificationPluginTests
    {
        /// <summary>
        /// The plug-in as the host composes it, but for the event manager, which MEF can't hand in here.
        /// </summary>
        private class ComposedPlugin : NotificationPlugin
        {
            public ComposedPlugin(PluginEventManager eventManager)
            {
                _eventManager = eventManager;
                SynchronizationContext.SetSynchronizationContext(null);
                OnImportsSatisfied();
            }
        }

        private static PluginEvent Event(string name, params string[] keys)
        {
            var e = new PluginEvent(name);
            foreach (var key in keys)
                e.Data.Add(key, key + " value");
            return e;
        }

        [Fact]
        public void RaisedNotificationBecomesARow()
        {
            var eventManager = new PluginEventManager();
            var plugin = new ComposedPlugin(eventManager);

            // Only the last event should give a row: null throws ArgumentException, the first
            // Notification lacks the text key, and Other is a different name. Event sets each
            // key's value to the key plus " value", which gives "type value" and "text value".
            Assert.Throws<ArgumentException>(() => plugin.NotifyEvent(plugin, null));
            eventManager.RaiseEvent(plugin, Event("Notification", "type"));
            plugin.NotifyEvent(plugin, Event("Other", "type", "text"));
            eventManager.RaiseEvent(plugin, Event("Notification", "type", "text"));

            // SpinUntil returns false after 5 seconds instead of failing, so a row that never
            // comes is caught by Assert.Single below.
            SpinWait.SpinUntil(() => plugin.Notifications.Count > 0, 5000);
            var row = Assert.Single(plugin.Notifications);
            Assert.Equal("type value", row.TypeMessage);
            Assert.Equal("text value", row.TextMessage);
            Assert.True(DateTime.Now - row.TimeMessage < TimeSpan.FromSeconds(10));
        }

        [Fact]
        public void SendNeedsText()
        {
            var plugin = new NotificationPlugin();

            Assert.False(plugin.SendMessageCmd.CanExecute(null));
            plugin.TextMessage = "Ahoj";
            Assert.True(plugin.SendMessageCmd.CanExecute(null));
        }
    }
}
