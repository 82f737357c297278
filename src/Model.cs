/*
 * Holds the data contracts passed through the chat contracts, plus helpers that build this
 * machine's client endpoint address. PeerBase carries identity and protection data, and ChatPeer
 * adds a nickname and a message. KnownType lets a ChatPeer travel where a PeerBase is declared.
 * DnsHelper joins the host and domain names and reads the port from app settings to form a net.tcp
 * address.
 */
using System;
using System.Runtime.Serialization;
using System.Net.NetworkInformation;
using System.Configuration;

namespace Chat
{
    [KnownType(typeof(ChatPeer))]
    [DataContract]
    public class PeerBase
    {
        private string address;
        private string name;
        private string description;
        private byte[] password;
        private bool isProtect;
        
        public PeerBase(string name, string address)
        {
            this.Name = name;
            this.Address = address;
        }

        /// <summary>
        /// All fields keep their defaults here: null strings, a null password and IsProtect false.
        /// </summary>
        public PeerBase()
        {

        }

        [DataMember]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        [DataMember]
        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        [DataMember]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        [DataMember]
        public byte[] Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        [DataMember]
        public bool IsProtect
        {
            get { return this.isProtect; }
            set { this.isProtect = value; }
        }
    }
    
    [DataContract]
    public class ChatPeer:PeerBase
    {
        private string nickName;
        private string message;

        [DataMember]
        public string NickName 
        {
            get { return this.nickName; }
            set { this.nickName = value; }
        }

        [DataMember]
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        /// <summary>
        /// The base parameterless constructor runs, so Name and Address stay null until they are
        /// set.
        /// </summary>
        public ChatPeer(string nickName)
        {
            this.nickName = nickName;
        }
    }

        public class DnsHelper
    {
        public static string GetHostName()
       {
            string hostName = IPGlobalProperties.GetIPGlobalProperties().HostName;
            // With no domain, empty or "(none)" as Linux reports it, the host name alone is
            // returned, otherwise the host comes before the domain, as in host.domain.
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            if (domainName == string.Empty || domainName == "(none)")
                return hostName;
            else
                return (hostName + "." + domainName);
        }

        public static string GetChatClientAddress()
        {
            // A missing portNumber setting gives null, which Convert.ToInt32 turns into 0; a
            // non-numeric value throws FormatException.
            int portNumber = Convert.ToInt32(ConfigurationManager.AppSettings["portNumber"]);
            string hostname = DnsHelper.GetHostName();
            return "net.tcp://" + hostname + ":" + portNumber + "/ChatClient";
        }
    }
}
