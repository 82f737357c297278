/*
 * Defines the WCF contracts for a peer chat mesh. IPeerService is the registry side: a peer joins
 * or leaves a named mesh and fetches that mesh's peer list. IPeer is its callback contract, over
 * which Join, Leave and Chat notifications reach peers.
 */
using System.ServiceModel;
using System.Collections.Generic;

namespace Chat
{
    [ServiceContract(Namespace = "http://P2PChat", CallbackContract = typeof(IPeer))]
    public interface IPeer 
    {
        [OperationContract(IsOneWay = true)]
        void Join(PeerBase peer);

        [OperationContract(IsOneWay = true)]
        void Leave(PeerBase peer);

        [OperationContract(IsOneWay = true)]
        void Chat(ChatPeer peer);
    }

    [ServiceContract(Namespace = "http://P2PChat")]
    public interface IPeerService 
    {
        [OperationContract(IsOneWay = true)]
        void JoinMesh(PeerBase peer,string meshName);
        [OperationContract(IsOneWay = true)]
        void LeaveMesh(PeerBase peer,string meshName);
        /// <summary>
        /// Unlike the one-way operations above, this is request-reply, so the caller waits for the
        /// returned list.
        /// </summary>
        [OperationContract]
        List<PeerBase> GetPeerList(string meshName);
    }
}
