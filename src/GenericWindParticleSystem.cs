using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Generic wind particle system.
/// </summary>
public abstract class GenericWindParticleSystem{

	// Protected variables
	protected Vector2 wind;
	protected float windUpdate;

	protected List<GenericEmitter> frontEmitters;
	protected List<GenericEmitter> backEmitters;

	/// <summary>
	/// Initializes a new instance of the <see cref="GenericWindParticleSystem"/> class.
	/// </summary>
	public GenericWindParticleSystem(){
		this.wind = new Vector2 ();
		this.windUpdate = 0;

		this.frontEmitters = new List<GenericEmitter> ();
		this.backEmitters = new List<GenericEmitter> ();
	}

	/// <summary>
	/// Adds the front emitter.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawn rate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_texture">_texture.</param>
	public abstract void addFrontEmitter(int _layer,float _spawnRate,float _spawnBias, string _texture);

	/// <summary>
	/// Adds the back emitter.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawn rate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_texture">_texture.</param>
	public abstract void addBackEmitter(int _layer,float _spawnRate,float _spawnBias, string _texture);

	/// <summary>
	/// Render all the back emitters. This is done so the system is more abstract. 
	/// </summary>
	public void renderBackEmitters(){
		if (Global.MENU_PARTICLES) {
			for (int i = 0; i < backEmitters.Count; i++) {
				backEmitters[i].render();
			}
		}
	}

	/// <summary>
	/// Render all the front emitters. This is done so the system is more abstract.
	/// </summary>
	public void renderFrontEmitters(){
		if (Global.MENU_PARTICLES) {
			for (int i = 0; i < frontEmitters.Count; i++) {
				frontEmitters [i].render ();
			}
		}
	}

	/// <summary>
	/// Update the instance. Effectulay it adds a bit random to wind but that can be eighter used or not. 
	/// </summary>
	public abstract void update();

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void clear(){
		frontEmitters.Clear ();
		backEmitters.Clear ();
	}
}

/// <summary>
/// Menu particle system. Particles of leaf type.
/// </summary>
public class MenuParticleSystem : GenericWindParticleSystem{

	/// <summary>
	/// Initializes a new instance of the <see cref="MenuParticleSystem"/> class.
	/// </summary>
	public MenuParticleSystem():base(){
		wind = new Vector2 (5,0);
	}

	/// <summary>
	/// Adds the front emitter.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawn rate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_texture">_texture.</param>
	public override void addFrontEmitter(int _layer, float _spawnRate, float _spawnBias, string _texture){
		this.frontEmitters.Add (new LeafEmitter (_layer, _spawnRate, _spawnBias,_texture));
	}

	/// <summary>
	/// Adds the back emitter.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawn rate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_texture">_texture.</param>
	public override void addBackEmitter(int _layer, float _spawnRate, float _spawnBias, string _texture){
		this.backEmitters.Add (new LeafEmitter (_layer, _spawnRate, _spawnBias,_texture));
	}

	/// <summary>
	/// Update the instance.
	/// </summary>
	public override void update(){
		if (windUpdate <= 0) {
			// The wind changes only when the timer runs out, by up to 3.5 on x and 1 on y each
			// time. Because it then holds steady for a while, the wind does not jitter every
			// frame.
			this.wind.x += (0.5f - UnityEngine.Random.value) * 7;
			this.wind.y += (0.5f - UnityEngine.Random.value) * 2;
			// The clamps keep the leaf wind always blowing to the right (x from 5 to 30), with a
			// small vertical drift of up to 7 either way.
			this.wind.x = Utilities.constrain (wind.x, 5, 30);
			this.wind.y = Utilities.constrain (wind.y, -7, 7);
			// The next wind change comes after 0.5 to 2.5 seconds.
			this.windUpdate =0.5f+  2*UnityEngine.Random.value;
		}else{
			this.windUpdate -= Time.deltaTime;
		}
		// Front and back particles are counted together, so the ending starts only once every
		// emitter is empty.
		int particleCounter = 0;
		for (int i = 0; i < frontEmitters.Count; i++) {
			frontEmitters [i].update(wind);
			particleCounter += frontEmitters [i].getParticleCount ();
		}
		for (int i = 0; i < backEmitters.Count; i++) {
			backEmitters [i].update(wind);
			particleCounter += backEmitters [i].getParticleCount ();
		}

		// When all particles are gone and the selected profile found the bottle, the ending is launched.
		if(particleCounter == 0 && Global.bFoundBottle && Global.bottleProfile == ProfileData.selectedProfile){
			Global.bFoundSkyIsland = true;
			Global.window_mainMenu.launchGame();
		}
	}
}

/// <summary>
/// Snow particle system.
/// </summary>
public class SnowParticleSystem : MenuParticleSystem{

	/// <summary>
	/// Initializes a new instance of the <see cref="SnowParticleSystem"/> class.
	/// </summary>
	public SnowParticleSystem():base(){
		wind = new Vector2 (0,-5);
	}

	/// <summary>
	/// Adds the front emitter.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawn rate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_texture">_texture.</param>
	public override void addFrontEmitter(int _layer, float _spawnRate, float _spawnBias, string _texture){
		this.frontEmitters.Add (new SnowEmitter (_layer, _spawnRate, _spawnBias,_texture));
	}

	/// <summary>
	/// Adds the back emitter.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawn rate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_texture">_texture.</param>
	public override void addBackEmitter(int _layer, float _spawnRate, float _spawnBias, string _texture){
		this.backEmitters.Add (new SnowEmitter (_layer, _spawnRate, _spawnBias,_texture));
	}

	/// <summary>
	/// Update the instance. Effectulay it adds a random to teh wind. To get a windy effect.
	/// </summary>
	public override void update(){
		if (windUpdate <= 0) {
			this.wind.x += (0.5f - UnityEngine.Random.value) * 15;
			// Subtracting here instead of adding does not change the range, since the random term
			// is symmetric, plus or minus 12.5.
			this.wind.y -= (0.5f - UnityEngine.Random.value) * 25;
			this.wind.x = Utilities.constrain (wind.x, -50, 50);
			// The y clamp keeps y no higher than -10, so snow always has a downward push, even
			// before gravity is added.
			this.wind.y = Utilities.constrain (wind.y, -50, -10);
			// Snow gusts last longer than leaf gusts: 3 to 10 seconds.
			this.windUpdate = 3 + 7 * UnityEngine.Random.value;
		}else{
			this.windUpdate -= Time.deltaTime;
		}

		for (int i = 0; i < frontEmitters.Count; i++) {
			frontEmitters [i].update(wind);
		}
		for (int i = 0; i < backEmitters.Count; i++) {
			backEmitters [i].update(wind);
		}
	}
}
