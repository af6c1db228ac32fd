/*
 * Runs the multiplayer session for the local player and keeps BaseGameProgram.Instance.players,
 * keyed by gamertag, in step with who is in it. The constructor creates a new session when hosting
 * or attaches handlers to the existing networkSession when joining; join and leave handlers then
 * add and remove remote Player objects. Update must run every frame: it reads incoming packets
 * and, once enough time has built up, sends a transform packet, request responses, avatar requests
 * and queued messages. Each packet starts with a type byte, so write and read orders must match
 * field for field.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;

using GameLibrary.Axe;
using GameLibrary.Axe.Audio;

namespace GameLibrary
{
    public class PlayerSessionManager
    {
        /// <summary>
        /// Milliseconds since the last transform send, grown each frame by
        /// ElapsedGameTime.Milliseconds: 16 ms frames give 16, 32, 48 and so on until it passes
        /// Constants.POSITION_SEND_FREQ.
        /// </summary>
        float posFreqCounter = 0;
        float equipSkillFreqCounter = 0;
        PacketWriter packetWriter = new PacketWriter();
        PacketReader packetReader = new PacketReader();
        /// <summary>
        /// Public queue of message bytes that checkMessages sends on the next send cycle; it is
        /// cleared after every cycle whether or not anything was sent.
        /// </summary>
        public List<byte> messages = new List<byte>();
        Random random = new Random();
        SendDataOptions defaultSendOptions = SendDataOptions.InOrder;
        SendDataOptions sendOptions = SendDataOptions.InOrder;
        /// <summary>
        /// Requests from other gamers awaiting a response; requestsToRemove is scratch space so
        /// finished ones can be removed after the scan.
        /// </summary>
        List<Request> requests = new List<Request>();
        List<Request> requestsToRemove = new List<Request>();
        Vector3 gunShotEmmitterPos = new Vector3();

        /// <summary>
        /// Either way the local player goes into players under its gamertag first. When joining,
        /// BaseGameProgram.Instance.networkSession must already be set, since its events are
        /// subscribed directly.
        /// </summary>
        public PlayerSessionManager(bool hosting)
        {
            //add local player
            if (hosting)
            {
                BaseGameProgram.Instance.players[BaseGameProgram.Instance.player.gamer.Gamertag] = BaseGameProgram.Instance.player;
                CreateSession();
            }
            else
            {
                Gamer gamer = BaseGameProgram.Instance.player.gamer;
                BaseGameProgram.Instance.players[gamer.Gamertag] = BaseGameProgram.Instance.player;
                BaseGameProgram.Instance.networkSession.GamerJoined +=GamerJoinedEventHandler;
                BaseGameProgram.Instance.networkSession.GamerLeft += GamerLeftEventHandler;
                BaseGameProgram.Instance.networkSession.SessionEnded += SessionEndedEventHandler;
            }
        }



  

        private void CreateSession()
        {
            try
            {
                // endSession runs before the new session is created and assigned in its place.
                BaseGameProgram.Instance.endSession();
                NetworkSessionProperties props = new NetworkSessionProperties();
                List<SignedInGamer> localGamers = new List<SignedInGamer>();
                SignedInGamer g = BaseGameProgram.Instance.gamers[BaseGameProgram.Instance.player.gamer.Gamertag];
                localGamers.Add(g); // as listed below, local players
                BaseGameProgram.Instance.networkSession = NetworkSession.Create(
                   NetworkSessionType.PlayerMatch,
                   localGamers,
                   BaseGameProgram.Instance.gamerCount, 
                   Constants.MAX_NET_GAMERS - BaseGameProgram.Instance.gamerCount,
                   props);

                // Handlers are attached only after Create returns; if anything in the try throws,
                // the exception is dropped and every step not yet reached, including these
                // handlers and the session properties, stays undone.
                BaseGameProgram.Instance.networkSession.GamerJoined += GamerJoinedEventHandler;
                BaseGameProgram.Instance.networkSession.GamerLeft += GamerLeftEventHandler;
                BaseGameProgram.Instance.networkSession.SessionEnded += SessionEndedEventHandler;

                BaseGameProgram.Instance.networkSession.SessionProperties[0] = BaseGameProgram.NOMADS_ENABLED;
                BaseGameProgram.Instance.networkSession.SessionProperties[1] = BaseGameProgram.RandomSeed;
            }
            catch (Exception)
            {
            }
        }



        void GamerJoinedEventHandler(object sender, GamerJoinedEventArgs e)
        {
            // A remote gamer gets a freshly created and loaded Player. If players already holds an
            // entry for the gamertag, such as one made in ReadIncomingPackets on an earlier
            // packet, the dictionary keeps that entry while e.Gamer.Tag points to the new object.
            if (!e.Gamer.IsLocal)
            {
                Player p = BaseGameProgram.Instance.CreatePlayer();
                //save gamer in player object
                p.gamer = e.Gamer;
                p.LoadContent(true);

                if (!BaseGameProgram.Instance.players.ContainsKey(e.Gamer.Gamertag))
                {
                    BaseGameProgram.Instance.players[e.Gamer.Gamertag] = p;
                }
                e.Gamer.Tag = p;
                if (BaseGameProgram.Instance.mainGameScreen != null)
                {
                    BaseGameProgram.Instance.mainGameScreen.notifications.AddNotification(NotifyType.JOIN, e.Gamer.Gamertag);
                }

            }
            else
            {
                // Local gamers reuse the existing local Player and raise no join notification.
                e.Gamer.Tag = BaseGameProgram.Instance.player;
            }
        }

        void GamerLeftEventHandler(object sender, GamerLeftEventArgs e)
        {
            string gamertag = e.Gamer.Gamertag;
            // The local player's own entry is never removed here, but the leave notification is
            // raised for any gamer.
            if (!gamertag.Equals(BaseGameProgram.Instance.player.gamer.Gamertag))
            {
                if (BaseGameProgram.Instance.players.ContainsKey(gamertag))
                {
                    BaseGameProgram.Instance.players.Remove(gamertag);
                }
            }

            if (BaseGameProgram.Instance.mainGameScreen != null)
            {
                BaseGameProgram.Instance.mainGameScreen.notifications.AddNotification(NotifyType.LEAVE, gamertag);
            }
        }
        /// <summary>
        /// After the session ends, endSession resets players so it holds only the local player. The
        /// notification carries no name.
        /// </summary>
        void SessionEndedEventHandler(object sender, NetworkSessionEndedEventArgs e)
        {

            BaseGameProgram.Instance.endSession();

            if (BaseGameProgram.Instance.mainGameScreen != null)
            {
                BaseGameProgram.Instance.mainGameScreen.notifications.AddNotification(NotifyType.SESSIONEND, null);
            }
        }

        private void ReadIncomingPackets(LocalNetworkGamer gamer)
        {


            // Drains every queued packet each call; ReceiveData loads one packet into packetReader
            // and reports its sender.
            while (gamer.IsDataAvailable)
            {
                NetworkGamer sender;

                // Read a single network packet from the network.
                gamer.ReceiveData(packetReader, out sender);

                // Discard packets sent by local gamers: we already know their state!
                if (sender.IsLocal)
                    continue;

    
                // Read the contents of this packet.
                byte packetType = packetReader.ReadByte();
                // A sender with no Player yet gets one created and stored, so every packet type
                // below has a player to update.
                Player p = null;
                BaseGameProgram.Instance.players.TryGetValue(sender.Gamertag, out p);
            
                if (p == null)
                {
                    p = BaseGameProgram.Instance.CreatePlayer();
                    p.gamer = sender;
                    p.LoadContent(true);
                    BaseGameProgram.Instance.players[sender.Gamertag] = p;
                }
                if (packetType == (byte)GAME_NETMESSAGE.FRAG && BaseGameProgram.Instance.mainGameScreen != null)
                {
                    BaseGameProgram.Instance.mainGameScreen.notifications.AddNotification(NotifyType.FRAG, sender.Gamertag);
                }
                //system Requests
                if (packetType == (byte)SYSTEM_NETMESSAGE.REQUEST_AVATAR)
                {
                    // The request is only queued here; its response is written later in
                    // UpdateSession's send cycle, and it leaves the list once it reports complete.
                    requests.Add(new AvatarRequest(RequestType.Avatar, sender));
                }
                if (packetType == (byte)SYSTEM_NETMESSAGE.AVATAR_RESPONSE)
                {
                    readPlayerInfo(p);
                }

                //Game Net Messsage
                /*game packet, load into player*/
                if (packetType == (byte)GAME_NETMESSAGE.TRANSFORM)
                {
                    // Fields are read in the exact order UpdateSession writes them: yaw, pitch,
                    // position, velocity, the death flag, health, item byte and animation byte.
                    p.Yaw = packetReader.ReadSingle();
                    p.Pitch = packetReader.ReadSingle();
                    Microsoft.Xna.Framework.Vector3 pos = packetReader.ReadVector3();
                    p.Position.X = pos.X; p.Position.Y = pos.Y; p.Position.Z = pos.Z;
                    Microsoft.Xna.Framework.Vector3 vel = packetReader.ReadVector3();
                    p.Velocity.X = vel.X; p.Velocity.Y = vel.Y; p.Velocity.Z = vel.Z;
                    bool fragged = packetReader.ReadBoolean();
                    p.health = packetReader.ReadInt32();
                    p.currentItem = (ItemTypes)packetReader.ReadByte();

                    // The received animation only sets isFiringRemote for shooting and throwing;
                    // it is not copied to currentAnimationType.
                    AnimationType anim = (AnimationType)packetReader.ReadByte();

                    //less important for appearance, but used to determine fire type
                    switch (anim)
                    {
                        case AnimationType.ShootBazooka:
                        case AnimationType.ShootPistol:
                        case AnimationType.ShootRifle:
                        case AnimationType.ShootUzi:
                        case AnimationType.ThrowGrenade:
                            p.isFiringRemote = true;
                            break;
                        default:
                            p.isFiringRemote = false;
                            break;
                    }

                    //vis-a-vis, character's over all appearance, covering idle/run and pre-empting injuries
                    if (anim != AnimationType.Faint)
                    {
                        // Otherwise the shown animation comes from horizontal speed alone:
                        // velocity (0, -3, 0) still gives Idle, (1, 0, 0) gives RunningGeneric. A
                        // received Faint leaves the current animation untouched.
                        if (vel.X == 0 && vel.Z == 0)
                        {
                            p.currentAnimationType = AnimationType.Idle;
                        }
                        else
                        {
                            p.currentAnimationType = AnimationType.RunningGeneric;
                        }
                    }
                    // A set flag overrides the above with Faint and restarts that animation on
                    // every transform packet that carries it.
                    if (fragged == true)
                    {
                        p.fragged = true;
                        p.currentAnimationType = AnimationType.Faint;
                        p.uninteruptableAnimations[(int)AnimationType.Faint].Reset();
                    }
                    else
                    {
                        p.fragged = false;
                    }

                    p.packetThisFrame = true;
                }   // end if game packet   

            }    // end while data available
        }  // end read incoming packets

        private void readPlayerInfo(Player player)
        {
            Debug.WriteLine("Avatar readPlayerInfo starts");
            // A new description and renderer are built only when either is missing or the
            // description is invalid; otherwise the same number of bytes is read and discarded, so
            // the packet is consumed either way.
            if (player.avatarDescription == null || player.avatarRenderer == null || !player.avatarDescription.IsValid)
            {
                byte[] avatar = packetReader.ReadBytes(Constants.AVATAR_DESCRIPTION_LENGTH);
                player.avatarDescription = new AvatarDescription(avatar);
                player.avatarRenderer = new AvatarRenderer(player.avatarDescription);
                Debug.WriteLine("Avatar readPlayerInfo complete");
            }
            else
            {
                packetReader.ReadBytes(Constants.AVATAR_DESCRIPTION_LENGTH);
            }
        }
        public void Update(GameTime gameTime)
        {

            if (BaseGameProgram.Instance.networkSession != null)
                UpdateSession(gameTime);
        }

        private void UpdateSession(GameTime gameTime)
        {
            if (BaseGameProgram.Instance.networkSession != null)
            {
                /* determines if out of game frequency counter is up */
                posFreqCounter += gameTime.ElapsedGameTime.Milliseconds;
                equipSkillFreqCounter += gameTime.ElapsedGameTime.Milliseconds;

                //
                // send local outgoing packets
                //
                foreach (LocalNetworkGamer gamer in BaseGameProgram.Instance.networkSession.LocalGamers)
                {
                    // Read any packets waiting as a result of sending last packet
                    ReadIncomingPackets(gamer);

                    /* 10 packets per second (PPS) for main frequency, individual updates for sporadicc events*/
                    if (posFreqCounter > Constants.POSITION_SEND_FREQ)
                    {
                        // Time past the threshold is dropped, not carried over. The reset happens
                        // inside the per-gamer loop, so in a frame where the interval has passed
                        // only the first local gamer enumerated sends.
                        posFreqCounter = 0;

                        //add additional variables as energy or more animation information becomes nessasary
                        packetWriter.Write((byte)GAME_NETMESSAGE.TRANSFORM);
                        packetWriter.Write(BaseGameProgram.Instance.player.Yaw);
                        packetWriter.Write(BaseGameProgram.Instance.player.Pitch);

                        Vector3 pos = BaseGameProgram.Instance.player.Position;
                        packetWriter.Write(new Microsoft.Xna.Framework.Vector3(pos.X, pos.Y, pos.Z));

                        Vector3 vel = BaseGameProgram.Instance.player.Velocity;
                        packetWriter.Write(new Microsoft.Xna.Framework.Vector3(vel.X, vel.Y, vel.Z));



                        // isDead fills the slot that ReadIncomingPackets reads as the fragged
                        // flag.
                        packetWriter.Write(BaseGameProgram.Instance.player.isDead);
                        packetWriter.Write(BaseGameProgram.Instance.player.health);
                        packetWriter.Write((byte)BaseGameProgram.Instance.player.currentItem);
                        packetWriter.Write((byte)BaseGameProgram.Instance.player.currentAnimationType);

                        // Each SendData call sends one packet, so the transform, each response,
                        // each avatar request and each FRAG message go out separately.
                        gamer.SendData(packetWriter, sendOptions);

                        //process requests
                        foreach (Request r in requests)
                        {
                            // Responses go out before avatar requests and messages, and finished
                            // requests are removed only after all three, so a request that
                            // completes this cycle is not written again.
                            r.writeResponse(gamer, packetWriter);
                        }

                        checkRequestAvatar(gamer);
                        checkMessages(gamer);

                        sendOptions = defaultSendOptions;
                        checkAndRemoveRequests();

                    }
                }


            }
        }

        public void checkRequestAvatar(LocalNetworkGamer gamer)
        {
            foreach (Player p in BaseGameProgram.Instance.players.Values)
            {
                // The request packet names no player, so one goes out for each player in players,
                // the local one included, that lacks a description; avatarRequested makes it a
                // one-time send per player.
                if (p.avatarDescription == null && !p.avatarRequested)
                {
                    packetWriter.Write((byte)SYSTEM_NETMESSAGE.REQUEST_AVATAR);
                    gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                    p.avatarRequested = true;
                    Debug.WriteLine("Avatar checkRequestAvatar completed");
                }

            }
        }

        public void checkAndRemoveRequests()
        {
            // Two passes: finished requests are collected first and removed afterwards, so the
            // scan's indices never shift under it.
            requestsToRemove.Clear();
            for (int i = 0; i < requests.Count; i++)
            {
                if (requests[i].RequestReponseComplete)
                    requestsToRemove.Add(requests[i]);
            }

            for (int i = 0; i < requestsToRemove.Count; i++)
            {
                requests.Remove(requestsToRemove[i]);
            }
        }

        public void checkMessages(LocalNetworkGamer gamer)
        {
            // Only FRAG bytes are sent, one packet each; any other byte is dropped when the list
            // is cleared. For example [FRAG, other, FRAG] sends two FRAG packets and leaves the
            // list empty.
            if (messages.Count > 0)
            {
                foreach (byte b in messages)
                {

                    if (b == (byte)GAME_NETMESSAGE.FRAG)
                    {
                        packetWriter.Write((byte)GAME_NETMESSAGE.FRAG);
                        gamer.SendData(packetWriter, sendOptions);
                    }

                }
            }
            messages.Clear();
        }
    }
}
