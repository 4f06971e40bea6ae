/*
 * Carries one text message between the plugin and the service as a data contract, and it is also
 * marked binary-serializable. Every property is a DataMember over a private field with no checks,
 * and Direction uses the enum declared beside it.
 */
using System;
using System.Runtime.Serialization;

namespace NotificationPlugin.DTO
{
    [DataContract, Serializable]
    public class TextMessageDTO
    {
        private long _idTextMessage;
        private String _idHull;
        private string _registerNumber;
        private string _text;
        /// <summary>
        /// Nullable, so a message built without a time serializes with no timestamp, as
        /// SendMessage's messages do.
        /// </summary>
        private DateTime? _time;
        private TextMessageDirection _direction;
        private String _login;

        [DataMember]
        public long IDTextMessage
        {
            get { return _idTextMessage; }
            set { _idTextMessage = value; }
        }

        [DataMember]
        public String IDHull
        {
            get { return _idHull; }
            set { _idHull = value; }
        }

        [DataMember]
        public string RegisterNumber
        {
            get { return _registerNumber; }
            set { _registerNumber = value; }
        }

        [DataMember]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [DataMember]
        public DateTime? Time
        {
            get { return _time; }
            set { _time = value; }
        }

        [DataMember]
        public TextMessageDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        [DataMember]
        public String Login
        {
            get { return _login; }
            set { _login = value; }
        }
    }

    /// <summary>
    /// None of these members is zero, so a new TextMessageDTO holds 0 in Direction, which no named
    /// value equals.
    /// </summary>
    public enum TextMessageDirection
    {
        Unknown = -1,
        ToVessel = 1,
        FromVessel = 2
    }
}
