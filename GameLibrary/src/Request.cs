/*
 * Base for a pending network request from a remote gamer. A subclass such as AvatarRequest
 * overrides writeResponse to send a reply and set RequestReponseComplete, which the base never
 * sets.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace GameLibrary
{
    public class Request
    {

        public RequestType requestType;
        protected NetworkGamer requester;
        public bool RequestReponseComplete = false;

        public Request(RequestType requestType, NetworkGamer requester)
        {
            this.requestType = requestType;
            this.requester = requester;
        }

        public virtual void writeResponse(LocalNetworkGamer gamer, PacketWriter packetWriter)
        {
        }
    }
}
