/*
 * Holds one notification entry, with its type code, text and time, for data binding. Each setter
 * stores the value and then raises PropertyChanged through an expression naming that property. It
 * raises even when the new value equals the old one.
 */
using GisCore;
using NLog;
using System;
using System.ComponentModel;
using System.Windows;
using Telerik.Windows.Controls;

namespace NotificationPlugin.Model
{
    public class NotificationModel : INotifyPropertyChanged
    {
        private String _typeMessage;
        private String _textMessage;
        private DateTime _timeMessage;

        public String TypeMessage
        {
            get { return _typeMessage; }
            set
            {
                _typeMessage = value;
                PropertyChanged.Raise(() => TypeMessage);
            }
        }

        public String TextMessage
        {
            get { return _textMessage; }
            set
            {
                _textMessage =  value;
                PropertyChanged.Raise(() => TextMessage);
            }
        }

        public DateTime TimeMessage
        {
            get { return _timeMessage; }
            set
            {
                _timeMessage = value;
                PropertyChanged.Raise(() => TimeMessage);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


    }
}
