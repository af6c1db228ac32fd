/*
 * Turns a notify type and an optional gamer tag into a short text notice, queues it, and draws
 * every queued notice with an outlined font. AddNotification takes a Notification from the pool,
 * fills its reusable message buffer and appends it to the list. Update advances only the head of
 * the list, then removes every entry that reports completion. Draw renders all entries in one
 * sprite batch, so a newly added notice is drawn from the next Draw on.
 */
using System.Collections.Generic;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    /// <summary>
    /// Only the first notification advances, so notices show one after another, though all are
    /// drawn each frame.
    /// </summary>
    public class NotifyQueue
    {
        /// <summary>
        /// Created once in the constructor and reused by every Draw call.
        /// </summary>
        private SpriteBatch spriteBatch;
        public List<Notification> notifications = new List<Notification>();
        public List<Notification> notificationsToRemove = new List<Notification>();
        /// <summary>
        /// fullPack and notEnoughGold keep their leading space in the shown message, since nothing
        /// is appended before them.
        /// </summary>
        public static string fullPack = " Pack is full!";
        public static string notEnoughGold = " Not Enough Gold to Buy Item!";
        /// <summary>
        /// join, leave and frag are appended right after the gamer tag, so their leading space
        /// separates the name from the text.
        /// </summary>
        public static string join = " has joined!";
        public static string leave = " has left.";
        public static string frag = " has fallen!";
        public static string sessionEnd = "Session ended by Host!";
        public static string noFightingInTown = "No Fighting In Town!";
        public static string xpCapped = "Demo has ended. No more experienced will be gained!";

        /// <summary>
        /// Pool of 20 notifications, so message buffers are reused instead of allocated per notice.
        /// </summary>
        public Axe.Pool<Notification> notificationPool = new Axe.Pool<Notification>(new Notification[20], Notification.Create);

        public NotifyQueue()
        {
            spriteBatch = new SpriteBatch();
        }

        public void Update(GameTime gameTime)
        {
            if (notifications.Count > 0)
            {
                // Only the head is passed the frame time; later entries are not updated here until
                // they reach index 0.
                notifications[0].Update(gameTime);
            }

            // Completed items are gathered first and removed after, since removing while looping
            // forward would skip items.
            for (int i = 0; i < notifications.Count; i++)
            {
                // Completion is checked on every entry, not only the head, so any entry that
                // reports completion is dropped in the same update.
                if (notifications[i].IsCompleted())
                    notificationsToRemove.Add(notifications[i]);
            }

            for (int i = 0; i < notificationsToRemove.Count; i++)
            {
                notifications.Remove(notificationsToRemove[i]);
            }
            // Emptied so the scratch list can be reused on the next Update without a new
            // allocation.
            notificationsToRemove.Clear();
        }

        public void Draw(GameTime gameTime)
        {
            // Deferred sorting draws in call order, so each outline lands beneath the text drawn
            // after it.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            for (int i = 0; i < notifications.Count; i++)
            {

                // The outline is drawn first and the text on top at the same spot.
                Fonts.DrawCenteredTextOutline(
                    spriteBatch,
                    Fonts.Orion18,
                    notifications[i].message.ToString(),
                    notifications[i].Position,
                    notifications[i].outline, 1.2f, 1.5f);


                Fonts.DrawCenteredText(
                    spriteBatch,
                    Fonts.Orion18,
                    notifications[i].message.ToString(),
                    notifications[i].Position,
                    notifications[i].color, 1.2f);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// gamerTag is used only for join, leave and frag; other types ignore it.
        /// </summary>
        public void AddNotification(NotifyType type, string gamerTag)
        {
            // alloc draws from the 20-slot pool built with Notification.Create.
            Notification n = notificationPool.alloc();
            // Each case clears the message first, since pooled buffers keep their old text.
            n.Reset();
            // A type with no case here skips the switch, and the notification is still queued with
            // whatever message Reset leaves.
            switch (type)
            {
                case NotifyType.JOIN:
                    n.message.Length = 0;
                    n.message.Append(gamerTag);
                    n.message.Append(join);
                    break;
                case NotifyType.LEAVE:
                    n.message.Length = 0;
                    n.message.Append(gamerTag);
                    n.message.Append(leave);
                    break;
                case NotifyType.NOT_ENOUGH_GOLD:
                    n.message.Length = 0;
                    n.message.Append(notEnoughGold);
                    break;
                case NotifyType.SESSIONEND:
                    n.message.Length = 0;
                    n.message.Append(sessionEnd);
                    break;
                case NotifyType.FULL_PACK:
                    n.message.Length = 0;
                    n.message.Append(fullPack);
                    break;
                case NotifyType.FRAG:
                    n.message.Length = 0;
                    n.message.Append(gamerTag);
                    n.message.Append(frag);
                    break;
                case NotifyType.NO_FIGHTING_IN_TOWN:
                    n.message.Length = 0;
                    n.message.Append(noFightingInTown);
                    break;
                case NotifyType.DEMO_XP_CAPPED:
                    n.message.Length = 0;
                    n.message.Append(xpCapped);
                    break;
            }

            // Added at the end, so with earlier notices queued it starts advancing only once those
            // have been removed.
            notifications.Add(n);
        }


    }
}
