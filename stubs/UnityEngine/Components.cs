// Stand-in for Unity's built-in components: colliders, camera, animation, audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider
	{
		public PhysicMaterial material;
	}

	public class PhysicMaterial : Object { }

	/// <summary>Draws nothing; its text and colour are kept.</summary>
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material();
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, fieldOfView = 60f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		/// <summary>A screen point (pixels, z = distance from the camera) in world space, through this perspective camera's viewport.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			float nx = (p.x - Screen.width * rect.x) / w * 2 - 1, ny = (p.y - Screen.height * rect.y) / h * 2 - 1;
			float halfHeight = p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.position + transform.rotation * new Vector3(nx * halfHeight * w / h, ny * halfHeight, p.z);
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	/// <summary>Keeps its clips by name; playing one shows nothing.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) { Debug.LogError("Argument clip is null"); return; }
			clips[newName] = clip;
		}
		public bool Play(string animation)
		{
			if (!clips.ContainsKey(animation))
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return true;
		}
	}

	public enum ForceMode { VelocityChange = 2 }

	/// <summary>The engine does not simulate physics: forces move nothing.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
	}

	/// <summary>Layers by name: the host names them, as a project's tag manager would.</summary>
	public static class LayerMask
	{
		public static readonly System.Collections.Generic.List<string> Names = new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string name) { return Names.IndexOf(name); }
	}

	public enum AudioRolloffMode { Logarithmic }

	public sealed class AudioListener : Behaviour { }

	/// <summary>Plays nothing: isPlaying stays true for the clip's length (in game time, at its pitch) or while it loops; time goes back to 0 when a clip that does not loop ends.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, playOnAwake = true, loop, bypassEffects;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		float started = -1, pausedAt = -1;

		public bool isPlaying
		{
			get
			{
				if (started < 0 || clip == null || pausedAt >= 0) return false;
				return loop || Time.realtimeSinceStartup - started < clip.length / Math.Max(0.01f, Math.Abs(pitch));
			}
		}
		public float time
		{
			get
			{
				if (started < 0 || clip == null) return 0;
				float t = ((pausedAt >= 0 ? pausedAt : Time.realtimeSinceStartup) - started) * pitch;
				return loop ? t % Math.Max(clip.length, 0.001f) : t < clip.length ? t : 0f;
			}
			set { started = Time.realtimeSinceStartup - value / Math.Max(0.01f, pitch); }
		}
		public void Play() { started = Time.realtimeSinceStartup; pausedAt = -1; }
		/// <summary>Plays a clip over what this source plays; as nothing is heard, it leaves the source as it was.</summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void PlayDelayed(float delay) { started = Time.realtimeSinceStartup + delay; pausedAt = -1; }
		public void Stop() { started = -1; pausedAt = -1; }
		public void Pause() { if (started >= 0 && pausedAt < 0) pausedAt = Time.realtimeSinceStartup; }
	}
}
