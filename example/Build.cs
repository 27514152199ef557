using System.IO;
using UnityEngine;

// Helpers the scene builders use to lay out a scene: objects, buttons, placeholder art, sounds and data files.
public static class Build
{
	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		if (tag != null)
			go.tag = tag;
		return go;
	}

	public static GameObject Button(string name, GameObject parent, GameObject target, string click, string down = null, string up = null)
	{
		GameObject go = Obj(name, parent);
		UIButton button = go.AddComponent<UIButton>();
		button.m_target = target;
		button.m_click = click;
		button.m_down = down;
		button.m_up = up;
		return go;
	}

	public static TextAsset Text(string fileName)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Levels", fileName)));
	}

	public static AudioSource Sound(GameObject go, string clipName)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clipName);
		return source;
	}

	public static Renderer Art(GameObject go)
	{
		return go.AddComponent<MeshRenderer>();
	}
}

// What a 2D Toolkit button does in the scenes: a tap sends its method to its target; a hold sends down, then up.
public class UIButton : MonoBehaviour
{
	public GameObject m_target;
	public string m_click;
	public string m_down;
	public string m_up;
}
