/*
 * Plays one looping background track and lets the player step its volume through a fixed cycle of
 * levels. The sound fields and volume are static, so every MusicManager shares them. LoadContent
 * must run first, because it creates the source that the volume and playback methods use.
 * MusicTrigger only pairs a time with a SongType.
 */
namespace GameLibrary {
	using BraveTo.SunBurn.Framework.Audio;
	using BraveTo.SunBurn.Framework.Content;


	public class MusicTrigger{
		public float TriggerTime;
		public SongType songType;

		public MusicTrigger(float triggerTime, SongType songType){
			TriggerTime = triggerTime;
			this.songType = songType;
		}
	}

	public class MusicManager{
		//Background LLS music
		public static SoundEffect LLSMusic;
		public static SoundEffectSource LLSMusicInstance;
		public static int STEP_MAX = 10;
		public static float MUSIC_VOLUME_SCALAR = 0.05f;
		/// <summary>
		/// Starts at 0.4, which equals Step 8 times the scalar, so the first AdjustVolume call
		/// moves up exactly one level.
		/// </summary>
		public static float musicVolume = 0.4f;
		public int Step = 8;
		private int currentSong = 0;

		public MusicManager(){
		}

		public void LoadContent(ContentDatabase content){
			LLSMusic = content.Load<SoundEffect>("Audio\\Music\\LLS-NowhereOutThere");
			LLSMusicInstance = LLSMusic.CreateSource(false);

			LLSMusicInstance.Volume = musicVolume;
			LLSMusicInstance.Looped = true;
		}

		public void AdjustVolume(){
			// Cycles through 11 levels: from 8, calls give 9 (0.45), then 10 (0.5), then wrap to 0
			// (silent), then 1 (0.05).
			Step++;

			if(Step > STEP_MAX){
				Step = 0;
			}

			musicVolume = MUSIC_VOLUME_SCALAR * this.Step;
			LLSMusicInstance.Volume = musicVolume;
		}

	

		//STOP/PLAY/PAUSE current song
		public void Stop(){
			LLSMusicInstance.Stop();
		}

		public void Play(){
			LLSMusicInstance.Play();
		}

		public void Pause(){
			LLSMusicInstance.Pause();
		}

		public void StopAll(){	
		}


		public void Update(){
		}
	}
}
