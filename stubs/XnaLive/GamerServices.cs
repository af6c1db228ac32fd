// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox LIVE profiles, Guide, avatars), which MonoGame lacks.
// One local profile is signed in, the game stays in trial mode, and avatars are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        protected Gamer(string gamertag) { Gamertag = gamertag; }

        public string Gamertag { get; protected set; }
        public object Tag { get; set; }

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object state)
            => GamerServicesDispatcher.Queue(new GamerProfile(), callback, state);

        public GamerProfile EndGetProfile(IAsyncResult result) => (GamerProfile)PendingRequest.End(result);
    }

    public class SignedInGamer : Gamer
    {
        public SignedInGamer(string gamertag, PlayerIndex playerIndex) : base(gamertag) { PlayerIndex = playerIndex; }

        public PlayerIndex PlayerIndex { get; }
        /// <summary>
        /// IsSignedInToLive and both privileges start true here; in XNA they come from the
        /// signed-in profile and its account settings.
        /// </summary>
        public bool IsSignedInToLive { get; set; } = true;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal static void RaiseSignedIn(SignedInGamer gamer) => SignedIn?.Invoke(null, new SignedInEventArgs(gamer));
        internal static void RaiseSignedOut(SignedInGamer gamer) => SignedOut?.Invoke(null, new SignedOutEventArgs(gamer));
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; set; } = true;
        public bool AllowPurchaseContent { get; set; } = true;
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; }
    }

    public class GamerProfile
    {
        // A blank 64x64 grey picture, written as an uncompressed 24-bit BMP (bottom-up rows).
        public Stream GetGamerPicture()
        {
            const int size = 64, rowBytes = size * 3, pixelBytes = rowBytes * size, offset = 14 + 40;
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write((byte)'B'); w.Write((byte)'M');
            w.Write(offset + pixelBytes); // file size
            w.Write(0);                   // reserved
            w.Write(offset);              // pixel data offset
            w.Write(40);                  // BITMAPINFOHEADER size
            w.Write(size); w.Write(size); // width, height
            w.Write((short)1);            // planes
            w.Write((short)24);           // bits per pixel
            w.Write(0);                   // no compression
            w.Write(pixelBytes);
            w.Write(2835); w.Write(2835); // 72 dpi
            w.Write(0); w.Write(0);       // palette colours
            for (int i = 0; i < pixelBytes; i++) w.Write((byte)0xC0);
            w.Flush();
            stream.Position = 0;
            return stream;
        }
    }

    public static class GamerServicesDispatcher
    {
        static readonly object sync = new object();
        static readonly List<PendingRequest> pending = new List<PendingRequest>();
        static bool signedIn;

        // Called once per frame: signs in the local profile on the first call, then completes pending async calls.
        public static void Update()
        {
            SignedInGamer gamer = null;
            PendingRequest[] done;
            lock (sync)
            {
                if (!signedIn)
                {
                    signedIn = true;
                    gamer = new SignedInGamer(Environment.UserName, PlayerIndex.One);
                }
                done = pending.ToArray();
                pending.Clear();
            }
            if (gamer != null) SignedInGamer.RaiseSignedIn(gamer);
            foreach (var request in done) request.Complete();
        }

        public static void SignOut(SignedInGamer gamer) => SignedInGamer.RaiseSignedOut(gamer);

        internal static IAsyncResult Queue(object result, AsyncCallback callback, object state)
        {
            var request = new PendingRequest(result, callback, state);
            lock (sync) pending.Add(request);
            return request;
        }
    }

    // An async call whose result is known at once; it completes (and calls back) at the next dispatcher Update.
    internal sealed class PendingRequest : IAsyncResult
    {
        readonly AsyncCallback callback;
        ManualResetEvent handle;
        volatile bool completed;

        public PendingRequest(object result, AsyncCallback callback, object state)
        {
            Result = result;
            this.callback = callback;
            AsyncState = state;
        }

        public object Result { get; }
        public object AsyncState { get; }
        public bool CompletedSynchronously => false;
        public bool IsCompleted => completed;

        public WaitHandle AsyncWaitHandle
        {
            get { lock (this) return handle ??= new ManualResetEvent(completed); }
        }

        public void Complete()
        {
            lock (this)
            {
                completed = true;
                handle?.Set();
            }
            callback?.Invoke(this);
        }

        // Returns the result without blocking (waiting here could hang the thread that runs the dispatcher).
        public static object End(IAsyncResult result)
        {
            if (result is not PendingRequest request) throw new ArgumentException("Not a GamerServices async result.", nameof(result));
            return request.Result;
        }
    }

    public static class Guide
    {
        // The game is unpaid: only a test may turn trial mode off.
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode => SimulateTrialMode;

        public static void ShowMarketplace(PlayerIndex player)
            => Console.WriteLine($"Guide.ShowMarketplace: marketplace shown for {player} (stand-in: nothing bought, trial mode stays on).");
    }

    public class AvatarDescription
    {
        const int DescriptionLength = 1021;

        public AvatarDescription(byte[] data) { Description = data; }

        public byte[] Description { get; }
        public bool IsValid => Description != null && Description.Length == DescriptionLength;

        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
            => GamerServicesDispatcher.Queue(new AvatarDescription(new byte[DescriptionLength]), callback, state);

        public static AvatarDescription EndGetFromGamer(IAsyncResult result) => (AvatarDescription)PendingRequest.End(result);
    }

    public class AvatarRenderer
    {
        internal const int BoneCount = 71;

        public AvatarRenderer(AvatarDescription description)
        {
            var parents = new int[BoneCount];
            parents[0] = -1; // every other bone hangs off the root
            ParentBones = Array.AsReadOnly(parents);
            // Every bind-pose bone is identity here, so the skeleton has no shape; XNA's renderer
            // reports the avatar's real bind pose.
            BindPose = IdentityBones();
        }

        public Matrix World { get; set; } = Matrix.Identity;
        public Matrix View { get; set; } = Matrix.Identity;
        public Matrix Projection { get; set; } = Matrix.Identity;
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 LightColor { get; set; }
        public Vector3 LightDirection { get; set; }
        /// <summary>
        /// Ready at once; XNA's renderer reports Loading until the avatar's data has arrived.
        /// </summary>
        public AvatarRendererState State => AvatarRendererState.Ready;
        public IList<Matrix> BindPose { get; }
        public IList<int> ParentBones { get; }

        // No avatar renderer here: draws nothing.
        public void Draw(IAvatarAnimation animation) { }

        internal static IList<Matrix> IdentityBones()
        {
            var bones = new Matrix[BoneCount];
            Array.Fill(bones, Matrix.Identity);
            return Array.AsReadOnly(bones);
        }
    }

    public interface IAvatarAnimation
    {
        void Update(TimeSpan elapsedAnimationTime, bool loop);
        TimeSpan CurrentPosition { get; set; }
        IList<Matrix> BoneTransforms { get; }
    }

    // A built-in preset is a blank still pose here.
    public class AvatarAnimation : IAvatarAnimation
    {
        public AvatarAnimation(AvatarAnimationPreset preset) { }

        public TimeSpan CurrentPosition { get; set; }
        public IList<Matrix> BoneTransforms { get; } = AvatarRenderer.IdentityBones();

        /// <summary>
        /// The loop flag is ignored and the position grows without end; XNA's preset animation
        /// wraps or stops at its length.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop) => CurrentPosition += elapsedAnimationTime;
    }

    public enum AvatarAnimationPreset { Stand0, Stand1, Stand2, Stand3 }

    public enum AvatarBone { HandRight = 31 }

    public enum AvatarRendererState { Ready }
}
