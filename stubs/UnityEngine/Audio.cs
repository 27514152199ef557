// Stand-in for UnityEngine (headless): AudioSource and AudioClip (play state only, no sound).
namespace UnityEngine {

public class AudioClip : Object {
	public float length;
	public AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
}

public class AudioSource : Behaviour {
	float m_time, m_mark, m_volume = 1f, m_pitch = 1f;
	bool m_playing;
	public AudioClip clip;
	public bool loop;
	public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
	/// <summary>
	/// In this stub pitch can only be set and time can only be read; Unity's AudioSource lets both
	/// be read and set.
	/// </summary>
	public float pitch { set { Settle(); m_pitch = value; } }
	public float time { get { Settle(); return m_time; } }
	public bool isPlaying { get { Settle(); return m_playing; } }
	void Settle() {
		float now = Time.realtimeSinceStartup;
		if (m_playing) m_time += (now - m_mark) * m_pitch;
		m_mark = now;
		if (!m_playing || clip == null || clip.length <= 0f) return;
		if (loop) m_time %= clip.length;
		else if (m_time >= clip.length) { m_time = 0f; m_playing = false; }
	}
	public void Play() { m_mark = Time.realtimeSinceStartup; m_time = 0f; m_playing = true; }
	public void Stop() { m_time = 0f; m_playing = false; }
	public void Pause() { Settle(); m_playing = false; }
}
}
