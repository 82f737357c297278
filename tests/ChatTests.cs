/*
 * Exercises the registry and two peers over real TCP endpoints, capturing console output to see
 * what each peer printed.
 */
using System;
using System.IO;
using System.Threading;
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
            // Matching is by Address alone, so a different object with bob's address removes bob.
            service.LeaveMesh(new PeerBase("bob", "net.tcp://b"), "one");
            Assert.Equal("ann", Assert.IsType<ChatPeer>(Assert.Single(service.GetPeerList("one"))).NickName);
            // Asking for an unknown mesh creates it empty rather than failing.
            Assert.Empty(service.GetPeerList("none"));
        }

        [Fact]
        public void ChatClientsTalkBothWaysAndLeave()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            ChatPeer ann = new ChatPeer("ann") { Name = "ann", Address = DnsHelper.GetChatClientAddress() };
            ChatClient first = new ChatClient(ann);
            ServiceHost host = Program.Host(first, typeof(IPeer), ann.Address);
            ChatClient second = new ChatClient(new ChatPeer("bob") { Name = "bob", Address = "net.tcp://b" });
            second.Connect(ann);
            second.Send("hi");
            // Printed by ann, whose instance received bob's message over the channel Connect
            // opened.
            Wait(output, "bob: hi");
            first.Send("hello");
            // ann replies over the callback channel it kept when bob joined.
            Wait(output, "ann: hello");
            second.LeaveAll();
            Wait(output, "bob left");
            host.Abort();
            // After the abort Connect fails without adding anything and the old channel stays, so
            // these calls pass only by swallowing errors.
            second.Connect(ann);
            second.Send("gone");
            second.Send("gone");
            second.LeaveAll();
        }

        private static void Wait(StringWriter output, string line)
        {
            // Polls up to 50 times at 100 ms, about five seconds, before asserting.
            for (int i = 0; i < 50 && !output.ToString().Contains(line); i++)
                Thread.Sleep(100);
            Assert.Contains(line, output.ToString());
        }
    }
}
