/*
 * Starts the program either as the mesh registry or as a chat peer. A peer first hosts its own
 * endpoint so others can call it, then dials each peer the registry already lists for the mesh,
 * and only then registers itself, so it never dials itself. Lines from standard input are sent
 * until input ends, after which the peer tells every kept peer and then the registry that it is
 * leaving.
 */
using System;
using System.ServiceModel;
using System.Configuration;

namespace Chat
{
    /// <summary>
    /// The start, and the binding and hosting that every host and channel of the chat shares.
    /// </summary>
    public class Program
    {
        public static readonly NetTcpBinding Binding = new NetTcpBinding(SecurityMode.None);

        public static ServiceHost Host(object instance, Type contract, string address)
        {
            // Hosting a given instance needs InstanceContextMode.Single, which both services
            // declare.
            ServiceHost host = new ServiceHost(instance);
            host.AddServiceEndpoint(contract, Binding, address);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            string peerService = ConfigurationManager.AppSettings["peerService"];
            if (args.Length == 1 && args[0] == "server")
            {
                Host(new PeerService(), typeof(IPeerService), peerService);
                // Keeps the registry up until a line is entered.
                Console.ReadLine();
            }
            else if (args.Length == 2)
            {
                ChatPeer self = new ChatPeer(args[0]);
                self.Name = args[0];
                self.Address = DnsHelper.GetChatClientAddress();
                ChatClient client = new ChatClient(self);
                Host(client, typeof(IPeer), self.Address);
                IPeerService service = new ChannelFactory<IPeerService>(Binding, peerService).CreateChannel();
                foreach (PeerBase peer in service.GetPeerList(args[1]))
                    client.Connect(peer);
                service.JoinMesh(self, args[1]);
                string line;
                while ((line = Console.ReadLine()) != null)
                    client.Send(line);
                client.LeaveAll();
                service.LeaveMesh(self, args[1]);
            }
            else
                Console.WriteLine("usage: Chat server | Chat <nickname> <mesh>");
        }
    }
}
