// Stand-in for the Unity engine: audio clips and sources. Nothing is heard; each clip a source
// starts while not muted is logged for the host.
namespace UnityEngine {

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		public void Play () => Started (clip);
		public void Stop () { }
		public void Pause () { }
		public void PlayOneShot (AudioClip clip, float volumeScale) => Started (clip);
		void Started (AudioClip c) {
			if (!mute && c != null) Host.Sounds.Add (c.name);
		}
	}
}
