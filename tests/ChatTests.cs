using System.ServiceModel;
using Xunit;

namespace Chat.Tests
{
    public class ChatTests
    {
        [Fact]
        public void PeerServiceKeepsThePeersOfEachMesh()
        {
            string address = "net.tcp://localhost:8100/PeerService";
            Program.Host(new PeerService(), typeof(IPeerService), address);
            IPeerService service = new ChannelFactory<IPeerService>(Program.Binding, address).CreateChannel();
            service.JoinMesh(new ChatPeer("ann") { Address = "net.tcp://a" }, "one");
            service.JoinMesh(new ChatPeer("bob") { Address = "net.tcp://b" }, "one");
            service.JoinMesh(new ChatPeer("cid") { Address = "net.tcp://c" }, "two");
            service.LeaveMesh(new PeerBase("bob", "net.tcp://b"), "one");
            Assert.Equal("ann", Assert.IsType<ChatPeer>(Assert.Single(service.GetPeerList("one"))).NickName);
            Assert.Empty(service.GetPeerList("none"));
        }
    }
}
