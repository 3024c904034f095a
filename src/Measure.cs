/*
 * Stores a measure's index and shows or hides the notes under it. Children that have a renderer
 * are toggled directly, and the others through their NoteSpawner's hidden flag. PlayAll starts
 * child animation only for the matching measure.
 */
using UnityEngine;

[System.Serializable]
public class Measure : MonoBehaviour
{
	[SerializeField]
	private int _id;
	private bool _hidden;
	private MusicElement[] _musicElements;
	
	public virtual int id
	{
		get
		{
			return _id;
		}

		set
		{
			_id = value;
			// The name is one-based, so id 0 names the object "Measure 1".
			gameObject.name = "Measure " + (_id + 1);
		}
	}

	public virtual void HideNotes()
	{
		foreach (Transform child in gameObject.transform)
		{
			if (child.renderer)
			{
				child.renderer.enabled = false;
			}
			else
			{
				NoteSpawner spawner = (NoteSpawner)child.GetComponent(typeof(NoteSpawner));
				if (spawner)
					spawner.hidden = true;
			}
		}
		_hidden = true;
	}

	public virtual void ShowNotes()
	{
		foreach (Transform child in gameObject.transform)
		{
			if (child.renderer)
			{
				child.renderer.enabled = true;
			}
			else
			{
				NoteSpawner spawner = (NoteSpawner)child.GetComponent(typeof(NoteSpawner));
				if (spawner)
					spawner.hidden = false;
			}
		}
		_hidden = false;
	}

	public virtual void PlayAll(int id)
	{
		if (_id == id)
			BroadcastMessage("Animate", null, SendMessageOptions.DontRequireReceiver);
	}

	public virtual MusicElement[] musicElements { get { return null; }}
}
