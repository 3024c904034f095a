/*
 * Builds and animates a set of concentric DrawCircle rings whose radii run from minRadius to
 * maxRadius on an eased curve. Awake registers a single instance, finds or creates the container
 * object and creates the rings through _draw. DoIntro fades the rings in and sends StartLevel
 * upward. The ringCount and ringObject setters rebuild or redraw the rings, and the alpha setter
 * pushes one opacity to every ring.
 */
using UnityEngine;

using System;
using System.Collections;

[System.Serializable]
[ExecuteInEditMode]
public class Board : MonoBehaviour
{
	private	static		Board			_instance;
	

	public	AnimationClip				introAnimation;
	public	float						minRadius				= 140; 
	public	float						maxRadius				= 950;
			
	[SerializeField]
	private	int							_ringCount				= 6;
			
			
	[SerializeField]
	private	GameObject					_container;
	
	[SerializeField]
	private	GameObject					_ringObject;
		
	[SerializeField]
	private	DrawCircle[]				_rings;

	private	float						_fadeTime;
	private	float						_alpha					= 1.0f;
	
	public	bool						liveUpdate				= false;
	public	GameObject					TrailPrefab;
	
	public static 	string				BOARD_OBJECT_NAME		= "Board";


	public void Awake()
	{
		this.liveUpdate	= false;
		
		// The first Board becomes the instance and any later one destroys its GameObject. A repeat
		// Awake on the same instance returns early, which skips building the container and the
		// rings again.
		if (_instance == null)
		{
			_instance	= this;
		}
		else if (_instance != this)
		{
		    Debug.LogWarning("Destroying Extra Board");
		    Destroy(gameObject);
		  
		    return;
		}
		else
		{
			return;
		}
		
		
		this._container	= GameObject.Find(Board.BOARD_OBJECT_NAME);
		
		if (!this._container)
		{
			this._container	= new GameObject(Board.BOARD_OBJECT_NAME);
		}
		
		
		if (this._ringObject)
		{
			this._draw();
		}
	}
	
	public void Start()
	{
	}
	
	public IEnumerator DoIntro()
	{
		this.liveUpdate	= true;

		this._fadeTime	= 0.0f;
		this.alpha		= 0.0f;
		this.ForceRedraw();
		this.ShowRings();
		
		
		float	fadeInSeconds;
		bool	delayStart	= false;
		if (Level.instance)
		{
			// The fade lasts one measure of the level's metronome. With four rings it lasts two
			// measures, and StartLevel waits until halfway: at 2 s per measure, the fade takes 4 s
			// and StartLevel is sent at 2 s.
			fadeInSeconds		= Level.instance.metronome.secondsPerMeasure;
			if (_ringCount == 4)
			{
				fadeInSeconds	*= 2;
				delayStart		= true;
			}
		}
		else
		{
			fadeInSeconds		= 2.0f;
		}
		
		if (!delayStart)
		{
			this.SendMessageUpwards("StartLevel", null, SendMessageOptions.DontRequireReceiver);
		}

		while (this._fadeTime < fadeInSeconds)
		{
			this._fadeTime	+= Time.deltaTime;
			this.alpha		= this._fadeTime / fadeInSeconds;
		
			if (delayStart && this._fadeTime >= fadeInSeconds / 2)
			{
				this.SendMessageUpwards("StartLevel", null, SendMessageOptions.DontRequireReceiver);
				delayStart	= false;
		 	}
		
			yield return null;
		}
		
		this.alpha			= 1.0f;
		this.liveUpdate		= false;
	}
	
	public void Pause()
	{
		// Animation speeds only change while a clip is playing. Pause sets every state's speed to
		// 0 and Resume sets it back to 1.
		if (this.animation && this.animation.isPlaying)
			foreach (AnimationState animState in this.animation)
			{
				animState.speed	= 0;
			}
	}
	
	public void Resume() 
	{
		if (this.animation && this.animation.isPlaying)
			foreach (AnimationState animState in this.animation)
			{
				animState.speed	= 1;
			}
	}

	public void HideRings()
	{
		foreach (Transform transform in this.transform)
		{
			transform.renderer.enabled	= false;
		}
	}
	
	public void ShowRings()
	{
		foreach (Transform transform in this.transform)
		{
			transform.renderer.enabled	= true;
		}
	}
	
	public void Update()
	{
	}
	
	private void _draw()
	{
		// The array is only allocated when null. The ringCount setter nulls it so the array is
		// resized to the new count.
		if (this._rings == null)
		{
			this._rings		= new DrawCircle[this.ringCount];
		}
		
		for (int i = 0; i < this.ringCount; i++)
		{
			DrawCircle	_ring		= this._rings[i];
			// Existing rings are reused. Only empty slots get a new copy of ringObject, parented
			// under the container.
			if (!_ring)
			{
				GameObject go		= (GameObject)Instantiate(this.ringObject, this.ringObject.transform.position, this.ringObject.transform.rotation);
				go.transform.parent	= this._container.transform;
				
				_ring				= (DrawCircle)go.GetComponent("DrawCircle");
			}
			
			// Ring i is evaluated at i*4 out of 4*(ringCount-1). With 6 rings, ring 0 gets
			// minRadius and ring 5 gets maxRadius.
			float radius	= this.GetRadiusAtIndex(i * 4);
			_ring.uniqueMaterial	= false;
			_ring.radius			= radius;
			

			this._rings[i]			= _ring;
		}
	}
	
	public void ForceRedraw()
	{
		foreach (DrawCircle _ring in this.rings)
		{
			_ring.ForceRedraw();
		}
	}
	
	public DrawCircle GetDrawCircleAtIndex( int i )
	{
		return this._rings[i];
	}
	
	public float GetRadiusAtIndex( int i )
	{
		// With the defaults and 6 rings, index 4 gives t/d = 0.2: linear 162, cosine 39.6, so the
		// radius is 0.75*162 + 0.25*39.6 + 140, about 271.4.
		return this._ease(i, this.minRadius, this.maxRadius - this.minRadius, 4 * (ringCount - 1));
	}
	
	public float GetRadiusAtScalar( float s )
	{	
		// The scalar range ends at 1 - 1/ringCount. For 6 rings, s = 0.833 gives maxRadius.
		float	t		= 1.0f - 1.0f / ringCount;
		
		return this._ease(s, this.minRadius, this.maxRadius - this.minRadius, t );
	}
	
	private float _ease(float t, float b, float c, float d)
	{
		// The result mixes 75% linear with 25% of a cosine ease-in, both spanning b to b+c. At t =
		// 0 it gives b, and at t = d it gives b+c.
		float cosine  		= -c * Mathf.Cos(t/d * (Mathf.PI/2)) + c;
		float linear   		= c*t/d;
	
		float linearPercentage	= 0.75f;
		float cosinePercentage	= 1-linearPercentage;

      float result 		= linearPercentage*linear + cosinePercentage*cosine  +b;
    
      return result;
	}
	
	public GameObject ringObject
	{
		get
		{
			return this._ringObject;
		}
		set
		{
			if (this._ringObject == value)	return;
			
			this._ringObject	= value;
			
			if (this._ringObject)	this.ForceRedraw();
		}
	}
	
	public int ringCount
	{
		get
		{
			return this._ringCount;
		}
		set
		{
			if (this._ringCount == value)	return;
		
			// DestroyImmediate removes the child at once, so childCount drops each pass. A
			// deferred destroy would leave the loop spinning on the same child.
			for (;this.transform.childCount > 0; )
			{
				Transform child	= this.transform.GetChild(0);
				DestroyImmediate(child.gameObject);
			}
			
			this._ringCount		= value;
			this._rings			= null;
			
			this._draw();
		}
	}
	
	public float alpha
	{
		get
		{
			return this._alpha;
		}
		set
		{
			this._alpha	= value;
				
			// The rings must already exist, which _draw ensures once ringObject is set.
			foreach (DrawCircle _ring in this.rings)
			{
				_ring.alpha	= value;
			}
		}
	}
	
	public DrawCircle[] rings
	{
		get
		{
			return this._rings;
		}
	}

	public static Board GetInstance()
	{
		if (!_instance)
		{
			// The fallback lookup uses an absolute path: a root object "Game" with a child
			// "Board".
			GameObject go	= GameObject.Find("/Game/Board");
			
			if (go)
			{
				_instance			= (Board)go.GetComponent("Board");
			}
		}
		
		return _instance;
	}
}
