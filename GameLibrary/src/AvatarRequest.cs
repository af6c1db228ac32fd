using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace GameLibrary
{
    /// <summary>
    /// asks the player to send over their avatar descriptions
    /// </summary>
    public class AvatarRequest : Request
    {

        public AvatarRequest(RequestType requestType, NetworkGamer requester)
            : base(requestType, requester)
        {
        }

        /// <summary>
        /// The leading AVATAR_RESPONSE byte is the message tag the reader matches before it reads
        /// the avatar description bytes.
        /// </summary>
        public override void writeResponse(LocalNetworkGamer gamer, PacketWriter packetWriter)
        {
            packetWriter.Write((byte)SYSTEM_NETMESSAGE.AVATAR_RESPONSE);
            packetWriter.Write(BaseGameProgram.Instance.player.avatarDescription.Description);
            // Sent reliable and in order only to the requester, not the whole session.
            gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder, requester);
            RequestReponseComplete = true;
            System.Diagnostics.Debug.WriteLine("AvatarRequest AVATAR_DESC sent");
        }
    }
}
