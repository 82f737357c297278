using System.ServiceModel;
using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// The mesh registry: one instance for its host keeps the peers of each mesh by the mesh's name.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class PeerService : IPeerService
    {
        private Dictionary<string, List<PeerBase>> meshes = new Dictionary<string, List<PeerBase>>();

        private List<PeerBase> Mesh(string meshName)
        {
            if (!meshes.ContainsKey(meshName))
                meshes[meshName] = new List<PeerBase>();
            return meshes[meshName];
        }

        public void JoinMesh(PeerBase peer, string meshName)
        {
            Mesh(meshName).Add(peer);
        }

        public void LeaveMesh(PeerBase peer, string meshName)
        {
            Mesh(meshName).RemoveAll(p => p.Address == peer.Address);
        }

        public List<PeerBase> GetPeerList(string meshName)
        {
            return Mesh(meshName);
        }
    }
}
