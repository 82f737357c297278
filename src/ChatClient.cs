/*
 * Runs one chat peer whose single instance both serves calls from other peers and dials them,
 * keeping one channel per peer keyed by Address under a lock. Connect calls Join on the remote
 * peer, which stores the callback channel back to this instance, so that one connection carries
 * messages both ways.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// One peer of the chat: one instance for its host keeps a channel to each other peer by the
    /// peer's Address.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ChatClient : IPeer
    {
        private ChatPeer self;
        /// <summary>
        /// A repeated address replaces its channel; Leave on an unknown address changes nothing.
        /// </summary>
        private Dictionary<string, IPeer> peers = new Dictionary<string, IPeer>();

        public ChatClient(ChatPeer self)
        {
            this.self = self;
        }

        public void Join(PeerBase peer)
        {
            Keep(peer, OperationContext.Current.GetCallbackChannel<IPeer>());
        }

        public void Connect(PeerBase peer)
        {
            try
            {
                IPeer channel = new DuplexChannelFactory<IPeer>(this, Program.Binding, peer.Address).CreateChannel();
                channel.Join(self);
                // Reached only if Join succeeded; any failure leaves the dictionary unchanged and
                // is swallowed.
                Keep(peer, channel);
            }
            catch (Exception)
            {
            }
        }

        private void Keep(PeerBase peer, IPeer channel)
        {
            lock (peers)
                peers[peer.Address] = channel;
            Console.WriteLine(peer.Name + " joined");
        }

        public void Leave(PeerBase peer)
        {
            lock (peers)
                peers.Remove(peer.Address);
            Console.WriteLine(peer.Name + " left");
        }

        public void Chat(ChatPeer peer)
        {
            Console.WriteLine(peer.NickName + ": " + peer.Message);
        }

        public void Send(string line)
        {
            self.Message = line;
            // A failing peer is skipped and stays in the dictionary, so the rest still get the
            // message.
            lock (peers)
                foreach (IPeer peer in peers.Values)
                    try { peer.Chat(self); } catch (Exception) { }
        }

        public void LeaveAll()
        {
            lock (peers)
                foreach (IPeer peer in peers.Values)
                    try { peer.Leave(self); } catch (Exception) { }
        }
    }
}
