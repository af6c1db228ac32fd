/*
 * Runs avatar clips through CustomAvatarAnimationPlayer alone and through AvatarPlayer, checking
 * when a clip wraps, when it stops at its end and which key frames pose which bones, then checks
 * bone and eye placement after a drawn frame, then writes .xnb files by hand and checks what
 * ContentDatabase builds from them. Tests that use the player from Game.StartOffline swap a test
 * clip into its animation table and, in finally, restore the shipped clip and the walking clip.
 * Each test instance works in its own temporary folder, made in the constructor and deleted with
 * its contents in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AvatarAnimationCore;
using AvatarHollow_Xbox360Release;
using BraveTo.SunBurn.Framework.Content;
using GameLibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using SkinnedModel;
using Xunit;
using GameTime = BraveTo.SunBurn.Framework.Core.GameTime;
using Player = GameLibrary.Player;

namespace AvatarHollow.Tests
{
    /// <summary>
    /// Avatar clips play, loop and hold as the code says; bones to world space; the eye follows
    /// bone 14. Then the content readers in AvatarHollow and SkinnedModel.
    /// </summary>
    public class AnimationAndContentTests : IDisposable
    {
        /// <summary>
        /// Translations along three different axes, so an asserted bone transform shows which key
        /// frame set it.
        /// </summary>
        private static readonly Matrix A = Matrix.CreateTranslation(1, 0, 0);
        private static readonly Matrix B = Matrix.CreateTranslation(0, 2, 0);
        private static readonly Matrix C = Matrix.CreateTranslation(0, 0, 3);

        /// <summary>
        /// The Guid makes the folder unique per test instance, so content tests never read each
        /// other's .xnb files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "avatarhollow-content-" + Guid.NewGuid().ToString("N"));

        public AnimationAndContentTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        private static GameTime Time(double seconds) => new GameTime(TimeSpan.FromSeconds(seconds));

        private static AvatarKeyFrame Key(int bone, double seconds, Matrix transform) =>
            new AvatarKeyFrame { Bone = bone, Time = TimeSpan.FromSeconds(seconds), Transform = transform };

        private static CustomAvatarAnimationPlayer Clip(double seconds, params AvatarKeyFrame[] keyframes) =>
            new CustomAvatarAnimationPlayer("test", TimeSpan.FromSeconds(seconds), keyframes.ToList(), null);

        // Avatar animation

        [Fact]
        public void TheLocalPlayersDeathClipHoldsItsLastPoseWhileTheGameRuns()
        {
            Player player = Game.StartOffline();
            Dictionary<int, IAvatarAnimation> animations = ((AvatarPlayer)player).getAnimations();
            IAvatarAnimation shipped = animations[(int)AnimationType.Faint];
            CustomAvatarAnimationPlayer faint = Clip(1.0, Key(0, 0, A));
            animations[(int)AnimationType.Faint] = faint;
            try
            {
                // Damage equal to full health takes the player to the Faint clip, as the first
                // assert checks.
                player.Hit(Player.MaxHealth);
                // Five frames of 0.25 s give up to 1.25 s of play on a 1 s clip; ending at exactly
                // 1 s shows the clip stopped at its end instead of wrapping to 0.25 s.
                for (int i = 0; i < 5; i++)
                    Game.Platform.Frame(0.25);

                Assert.Equal(AnimationType.Faint, player.currentAnimationType);
                Assert.Equal(TimeSpan.FromSeconds(1), faint.CurrentPosition);
            }
            finally
            {
                animations[(int)AnimationType.Faint] = shipped;
                // Revive and reset the player and return it to WeaponWalking, which
                // BonesGoToWorldSpaceAndTheEyeFollowsBone14 asserts is current.
                player.spawn();
                player.reset();
                player.PlayAnimation(AnimationType.WeaponWalking);
            }
        }

        [Fact]
        public void UpdateRemoteLoopsWalkingWhileOtherClipsHoldTheirLastPose()
        {
            var remote = (AvatarPlayer)Game.Program.CreatePlayer();
            remote.LoadContent(true);
            Dictionary<int, IAvatarAnimation> animations = remote.getAnimations();
            CustomAvatarAnimationPlayer run = Clip(1.0);
            CustomAvatarAnimationPlayer shot = Clip(1.0);
            animations[(int)AnimationType.RunningGeneric] = run;
            animations[(int)AnimationType.ShootPistol] = shot;

            remote.PlayAnimation(AnimationType.RunningGeneric);
            // Two updates of 0.75 s run 1.5 s on a 1 s clip; the remote player loops this clip, so
            // the position wraps to 0.5 s.
            remote.UpdateRemote(Time(0.75));
            remote.UpdateRemote(Time(0.75));
            Assert.Equal(TimeSpan.FromSeconds(0.5), run.CurrentPosition);

            remote.PlayAnimation(AnimationType.ShootPistol);
            // The same 1.5 s on the shot clip stops at its 1 s end instead of wrapping.
            remote.UpdateRemote(Time(0.75));
            remote.UpdateRemote(Time(0.75));
            Assert.Equal(TimeSpan.FromSeconds(1), shot.CurrentPosition);

            // The local player loops only the death clip: a bazooka shot holds at its end.
            Player player = Game.StartOffline();
            Dictionary<int, IAvatarAnimation> local = ((AvatarPlayer)player).getAnimations();
            IAvatarAnimation shipped = local[(int)AnimationType.ShootBazooka];
            CustomAvatarAnimationPlayer bazooka = Clip(1.0);
            local[(int)AnimationType.ShootBazooka] = bazooka;
            try
            {
                player.uninteruptableAnimations[(int)AnimationType.ShootBazooka].Reset(); // 1.5 s
                player.PlayAnimation(AnimationType.ShootBazooka);
                // The two 0.6 s updates total 1.2 s, inside the 1.5 s just reset, so the bazooka
                // clip is still playing when checked and stands at its 1 s end, not at 0.2 s.
                player.Update(Time(0.6));
                player.Update(Time(0.6));
                Assert.Equal(TimeSpan.FromSeconds(1), bazooka.CurrentPosition);
            }
            finally
            {
                local[(int)AnimationType.ShootBazooka] = shipped;
                player.reset();
                player.PlayAnimation(AnimationType.WeaponWalking);
            }
        }

        [Fact]
        public void KeyFramesPoseTheirBonesFromTheirTimesOnAndSettingThePositionRewinds()
        {
            // A key frame applies once the position reaches its time and holds until a later frame
            // for the same bone; at position 0 only bone 3's first frame has been reached, so bone
            // 5 is still identity.
            CustomAvatarAnimationPlayer clip = Clip(1.0, Key(3, 0, A), Key(5, 0.25, B), Key(3, 0.5, C));
            Assert.Equal(A, clip.BoneTransforms[3]);
            Assert.Equal(Matrix.Identity, clip.BoneTransforms[5]);

            // At 0.3 s bone 5's frame at 0.25 s applies while bone 3 keeps A: the pose steps to
            // key frames rather than blending toward C at 0.5 s.
            clip.Update(TimeSpan.FromSeconds(0.3), false);
            Assert.Equal(A, clip.BoneTransforms[3]);
            Assert.Equal(B, clip.BoneTransforms[5]);

            clip.Update(TimeSpan.FromSeconds(0.3), false);
            Assert.Equal(C, clip.BoneTransforms[3]);
            // At 0.6 s bone 3 has reached C; the other 69 bones, 71 less bones 3 and 5, are still
            // identity.
            Assert.Equal(69, clip.BoneTransforms.Count(m => m == Matrix.Identity));

            // Setting the position back re-poses from the frames up to the new time, so bone 5
            // returns to identity.
            clip.CurrentPosition = TimeSpan.Zero;
            Assert.Equal(A, clip.BoneTransforms[3]);
            Assert.Equal(Matrix.Identity, clip.BoneTransforms[5]);
        }

        [Theory]
        [InlineData(true, 0.2)]  // wraps to the start
        [InlineData(false, 1.0)] // holds the last pose
        public void PastItsEndAClipLoopsOrHoldsAsAsked(bool loop, double seconds)
        {
            CustomAvatarAnimationPlayer clip = Clip(1.0, Key(3, 0, A), Key(3, 0.5, C));
            // 0.6 s plus the 0.6 s update is 1.2 s, past the 1 s end: looping gives 1.2 - 1.0 =
            // 0.2 s, where only the key at 0 has been reached, so bone 3 is A; holding gives 1 s
            // with bone 3 at C.
            clip.CurrentPosition = TimeSpan.FromSeconds(0.6);

            clip.Update(TimeSpan.FromSeconds(0.6), loop);

            Assert.Equal(TimeSpan.FromSeconds(seconds), clip.CurrentPosition);
            Assert.Equal(loop ? A : C, clip.BoneTransforms[3]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AClipWithNoKeyFramesOrNoLengthIsAStillPose(bool loop)
        {
            CustomAvatarAnimationPlayer empty = Clip(1.0);
            CustomAvatarAnimationPlayer instant = Clip(0, Key(3, 0, A));

            // Three updates of 0.4 s carry past the 1 s end of the empty clip; neither clip may
            // leave its still pose, and the zero-length one never moves off position 0.
            for (int i = 0; i < 3; i++)
            {
                empty.Update(TimeSpan.FromSeconds(0.4), loop);
                instant.Update(TimeSpan.FromSeconds(0.4), loop);
                Assert.All(empty.BoneTransforms, m => Assert.Equal(Matrix.Identity, m));
                Assert.Equal(A, instant.BoneTransforms[3]);
                Assert.Equal(TimeSpan.Zero, instant.CurrentPosition);
            }
        }

        [Fact]
        public void BonesGoToWorldSpaceAndTheEyeFollowsBone14()
        {
            Player player = Game.StartOffline();
            var avatar = (AvatarPlayer)player;
            Dictionary<int, IAvatarAnimation> animations = avatar.getAnimations();
            const int walking = (int)AnimationType.WeaponWalking;
            IAvatarAnimation shipped = animations[walking];
            AvatarRenderer renderer = player.avatarRenderer;
            BraveTo.SunBurn.Framework.Primitives.Vector3 eye = player.EyeOffset;

            // The root turns a quarter about Y and rises 1; bone 14 hangs off it, 1 ahead and 0.5 up.
            Matrix root = Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(0, 1, 0);
            // With Matrix's row-vector convention, a quarter turn about Y takes bone 14's local
            // (0, 0.5, 1) to (1, 0.5, 0), and the root's rise of 1 gives (1, 1.5, 0); bone 7 has
            // no key frame, so it sits at the root's (0, 1, 0).
            animations[walking] = Clip(1.0, Key(0, 0, root), Key(14, 0, Matrix.CreateTranslation(0, 0.5f, 1)));
            // A renderer made this way has bone 0 as the parent of every other bone, so bone 14 is
            // placed from the root alone, which the numbers above assume.
            player.avatarRenderer = new AvatarRenderer(new AvatarDescription(new byte[Constants.AVATAR_DESCRIPTION_LENGTH]));
            try
            {
                Game.Platform.Frame(); // the draw puts the bones in world space

                Assert.Equal(AnimationType.WeaponWalking, player.currentAnimationType);
                // The expected bone points are offset by the player's position; the eye offset
                // below is not, so it stays relative to the player.
                var position = new Vector3(player.Position.X, player.Position.Y, player.Position.Z);
                AssertNear(new Vector3(0, 1, 0) + position, avatar.bonesWorldSpace[0].Translation);
                AssertNear(new Vector3(0, 1, 0) + position, avatar.bonesWorldSpace[7].Translation);
                AssertNear(new Vector3(1, 1.5f, 0) + position, avatar.bonesWorldSpace[14].Translation);
                AssertNear(new Vector3(1, 1.5f, 0), new Vector3(player.EyeOffset.X, player.EyeOffset.Y, player.EyeOffset.Z));
            }
            finally
            {
                // Restore the shipped walking clip, the player's renderer and its eye offset,
                // which the drawn frame moved to bone 14.
                animations[walking] = shipped;
                player.avatarRenderer = renderer;
                player.EyeOffset = eye;
            }
        }

        /// <summary>
        /// A tolerance is needed because a quarter turn in float leaves cos(π/2) slightly off zero,
        /// so the rotated translation is not exact.
        /// </summary>
        private static void AssertNear(Vector3 expected, Vector3 actual) =>
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);

        // Content readers

        private void WriteFile(string name, Action<BinaryWriter> write)
        {
            // Disposing the writer closes the file before a test loads it through ContentDatabase.
            using (var writer = new BinaryWriter(File.Create(Path.Combine(folder, name + ".xnb"))))
                write(writer);
        }

        /// <summary>
        /// Sixteen floats first, first + 1, ... in the order M11, M12, ... M44.
        /// </summary>
        private static void WriteMatrix(BinaryWriter writer, float first)
        {
            for (int i = 0; i < 16; i++)
                writer.Write(first + i);
        }

        /// <summary>
        /// A new ContentDatabase over the test folder each time, loading by the name given to
        /// WriteFile, without the .xnb extension.
        /// </summary>
        private T Load<T>(string name) => new ContentDatabase(folder).Load<T>(name);

        [Fact]
        public void TheShippedPlaceholderClipsLoadAtStart()
        {
            Assert.NotNull(Game.Program);
            string[] names = { "Faint", "MeleeUpFirstPerson", "MeleeDownFirstPerson", "MeleeWalkingFirstPerson",
                "SwingAxeFirstPerson", "Shoot", "Shoot", "Shoot", "Shoot", "Run" };

            // Keys 1 to 10 of the reference table hold these names in order, four of them Shoot.
            Assert.Equal(names, Enumerable.Range(1, 10).Select(key => AvatarUtil.animationReferenceData[key].Name));
            // Every loaded placeholder, not only keys 1 to 10, has zero length and no key frames.
            Assert.All(AvatarUtil.animationReferenceData.Values, clip =>
            {
                Assert.Equal(TimeSpan.Zero, clip.Length);
                Assert.Empty(clip.Keyframes);
            });
        }

        [Fact]
        public void AClipFileReadsItsNameLengthAndKeyFramesInSeconds()
        {
            WriteFile("Wave", w =>
            {
                // Layout: the name as a length-prefixed string, the length in seconds as a double,
                // the key frame count, then per frame the bone, sixteen matrix floats and the time
                // in seconds as a double.
                w.Write("Wave");
                w.Write(1.5);
                w.Write(2);
                w.Write(14); WriteMatrix(w, 1); w.Write(0.25);
                w.Write(3); WriteMatrix(w, 101); w.Write(1.0);
            });

            CustomAvatarAnimationData clip = Load<CustomAvatarAnimationData>("Wave");

            Assert.Equal("Wave", clip.Name);
            Assert.Equal(TimeSpan.FromSeconds(1.5), clip.Length);
            Assert.Equal(new[] { 14, 3 }, clip.Keyframes.Select(k => k.Bone));
            Assert.Equal(new[] { TimeSpan.FromSeconds(0.25), TimeSpan.FromSeconds(1) }, clip.Keyframes.Select(k => k.Time));
            Assert.Equal(new Matrix(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16), clip.Keyframes[0].Transform);
            // The second frame's matrix counts up from 101, so its M44, the sixteenth float, is
            // 101 + 15 = 116.
            Assert.Equal(116f, clip.Keyframes[1].Transform.M44);
        }

        [Fact]
        public void AKeyFrameFileReadsItsTimeInMilliseconds()
        {
            // Same bone, matrix and double time as a frame inside a clip file, but here 250.0 is
            // read as milliseconds, giving 0.25 s.
            WriteFile("Key", w => { w.Write(14); WriteMatrix(w, 1); w.Write(250.0); });

            AvatarKeyFrame keyframe = Load<AvatarKeyFrame>("Key");

            Assert.Equal(14, keyframe.Bone);
            Assert.Equal(TimeSpan.FromSeconds(0.25), keyframe.Time);
            Assert.Equal(new Matrix(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16), keyframe.Transform);
        }

        [Fact]
        public void SkinningDataReadsItsPosesHierarchyAndNamedClips()
        {
            WriteFile("Skin", w =>
            {
                // Layout: each pose is a count then that many matrices, the hierarchy a count then
                // parent indices, then the clips, with durations and key frame times as TimeSpan
                // ticks in a long.
                w.Write(2); WriteMatrix(w, 1); WriteMatrix(w, 17);   // bind pose
                w.Write(2); WriteMatrix(w, 33); WriteMatrix(w, 49);  // inverse bind pose
                w.Write(2); w.Write(-1); w.Write(0);                 // hierarchy
                w.Write(3);                                          // clips: name, duration, key frames
                w.Write("Walk"); w.Write(TimeSpan.FromSeconds(2).Ticks); w.Write(0);
                w.Write("Idle"); w.Write(TimeSpan.FromSeconds(1).Ticks); w.Write(2);
                w.Write(1); w.Write(TimeSpan.FromSeconds(0.5).Ticks); WriteMatrix(w, 65);
                w.Write(4); w.Write(TimeSpan.FromSeconds(0.75).Ticks); WriteMatrix(w, 81);
                w.Write("Walk"); w.Write(TimeSpan.FromSeconds(3).Ticks); w.Write(0); // a repeated name: the last wins
            });

            SkinningData data = Load<SkinningData>("Skin");

            Assert.Equal(new[] { 1f, 17f }, data.BindPose.Select(m => m.M11));
            // Each pose's M44 is its first float plus 15: 1 + 15 = 16 and 17 + 15 = 32.
            Assert.Equal(new[] { 16f, 32f }, data.BindPose.Select(m => m.M44));
            Assert.Equal(new[] { 33f, 49f }, data.InverseBindPose.Select(m => m.M11));
            Assert.Equal(new[] { -1, 0 }, data.SkeletonHierarchy);
            // Sorted because the dictionary does not promise key order; the repeated Walk leaves
            // just two names.
            Assert.Equal(new[] { "Idle", "Walk" }, data.AnimationClips.Keys.OrderBy(k => k));
            Assert.Equal(TimeSpan.FromSeconds(1), data.AnimationClips["Idle"].Duration);
            // Walk has 3 s, the duration of its second entry, not 2 s.
            Assert.Equal(TimeSpan.FromSeconds(3), data.AnimationClips["Walk"].Duration);
            List<Keyframe> idle = data.AnimationClips["Idle"].Keyframes;
            Assert.Equal(new[] { 1, 4 }, idle.Select(k => k.Bone));
            Assert.Equal(new[] { TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(0.75) }, idle.Select(k => k.Time));
            Assert.Equal(new[] { 65f, 81f }, idle.Select(k => k.Transform.M11));
            // M42 is the fourteenth float, first + 13: 65 + 13 = 78 and 81 + 13 = 94.
            Assert.Equal(new[] { 78f, 94f }, idle.Select(k => k.Transform.M42));
        }

        [Theory]
        [InlineData(typeof(CustomAvatarAnimationDataReader))]
        [InlineData(typeof(AvatarKeyFrameDataReader))]
        [InlineData(typeof(AvatarBlendedAnimationDataReader))]
        [InlineData(typeof(SkinningDataReader))]
        [InlineData(typeof(AnimationClipReader))]
        [InlineData(typeof(KeyframeReader))]
        public void TheReadersRefuseAReaderThatIsNotAnXnbReader(Type readerType)
        {
            var reader = (ContentTypeReader)Activator.CreateInstance(readerType);

            // A ContentBinaryReader over a plain memory stream is not the xnb reader these readers
            // need; each must refuse it.
            using (var input = new ContentBinaryReader(new MemoryStream(new byte[256])))
            {
                // ThrowsAny accepts any exception type; only the message is checked.
                Exception refused = Assert.ThrowsAny<Exception>(() => reader.Read(input));
                Assert.Equal("Reader requires an xnb file stream.", refused.Message);
            }
        }
    }
}
