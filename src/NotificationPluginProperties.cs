/*
 * Provides the plugin's settings part. It exposes the plugin as IPluginInfo and holds the register
 * number that SendMessage places in each outgoing message. It offers no settings control.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;

using GisCore;
using GisCore.PluginProperties;


namespace NotificationPlugin
{
    [Export]
    public class NotificationPluginProperties : APluginProperties<NotificationPluginProperties>, INotifyPropertyChanged
    {
        private string _registerNumber;

        /// <summary>
        /// Imported by the plugin's concrete-type contract and handed out through GetPluginInfo.
        /// </summary>
        [Import(typeof(NotificationPlugin))]
        private IPluginInfo _iPluginInfo;

        public NotificationPluginProperties()
        {
            // Until something changes it, outgoing messages carry register number "0".
            RegisterNumber = "0";
        }

        public override IPluginInfo GetPluginInfo()
        {
            return _iPluginInfo;
        }

        public override UserControl GetControl()
        {
            return null;
        }

        /// <summary>
        /// Hidden from property grids that honour Browsable.
        /// </summary>
        [Browsable(false)]
        public string RegisterNumber
        {
            get { return _registerNumber; }
            set
            {
                _registerNumber = value;
                this.PropertyChanged.Raise(() => this.RegisterNumber);
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    }
}
