using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Generic emitter. 
/// </summary>
public abstract class GenericEmitter
{

	// Private variables
	private float currentTime;

	// Protected variables
	protected float avgSpawnTime;
	protected string textureName;
	protected List<LeafParticle> particles;
	protected int layer;
	protected float spawnRate;
	protected float spawnBias;
	protected float scale;
	protected float gravity;

	/// <summary>
	/// Initializes a new instance of the <see cref="GenericEmitter"/> class.
	/// </summary>
	public GenericEmitter(){
		this.gravity = 0;
	}

	/// <summary>
	/// Spawns the particle. This is generic cause I don't know how many emitters that are coming. 
	/// I want there to be differnet types of emitters with different settings.
	/// </summary>
	/// <param name="windSpeed">Wind speed.</param>
	protected abstract void spawnParticle(Vector2 windSpeed);

	/// <summary>
	/// Nexts the particle. I.e, spawn the next particle.
	/// </summary>
	protected void nextParticle(){
		// In "Random.value*spawnRate/spawnRate" the spawnRate cancels out, so this is avgSpawnTime
		// plus a jitter of up to 0.5*spawnBias. For example, with spawnRate 2 and spawnBias 1, the
		// wait is 0.5 seconds, give or take 0.5.
		currentTime = avgSpawnTime + (0.5f - UnityEngine.Random.value*spawnRate/spawnRate)*spawnBias;

		// A large bias can push the wait below zero. Clamping it to 0 means the next update spawns
		// at once instead of counting down further.
		if (currentTime <= 0) {
			currentTime = 0;
		}
	}

	/// <summary>
	/// Gets the particle count. This is used when we want to see if the menu is done or not. 
	/// </summary>
	/// <returns>The particle count.</returns>
	public int getParticleCount(){
		return particles.Count;
	}

	/// <summary>
	/// Update the emiter with the given wind.
	/// </summary>
	/// <param name="windSpeed">Wind speed.</param>
	public void update(Vector2 windSpeed){
		// At most one particle spawns per update, so a spawn rate higher than the frame rate is
		// capped at one per frame.
		if (currentTime <= 0) {
			spawnParticle (windSpeed);
			nextParticle ();
		} else {
			currentTime -= UnityEngine.Time.deltaTime;
		}

		// Update all the particles. Remove those that are done. The advantage of a Array list is the shifting.
		int i = 0;
		// The index moves forward only when a particle is kept. After RemoveAt the next item
		// shifts into slot i, so skipping the increment is what keeps that item from being missed.
		while (i< particles.Count) {
			LeafParticle lf = particles[i];
			if (lf.alive ()) {
				// Gravity is added to the wind's y for each particle. For snow, -9.8 combined with
				// wind y in the range -50 to -10 gives a net y between -59.8 and -19.8.
				lf.update (new Vector2(windSpeed.x,windSpeed.y + gravity));
				i++;
			}else{
				particles.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Render all the particles.
	/// </summary>
	public void render(){
		for (int i = 0; i < particles.Count; i++) {
			particles[i].render();
		}
	}
}


/// <summary>
/// Leaf emitter. Emits Leaf particles with leaf texture.
/// </summary>
public class LeafEmitter : GenericEmitter
{

	/// <summary>
	/// Initializes a new instance of the <see cref="LeafEmitter"/> class.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawnrate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_textureName">_texture name.</param>
	public LeafEmitter(int _layer,float _spawnRate,float _spawnBias,string _textureName):base(){
		this.layer = _layer;
		this.spawnRate = _spawnRate;
		this.spawnBias = _spawnBias;
		this.textureName = _textureName;
		// If spawnRate is 0, float division gives an infinite wait, so no new particles ever
		// spawn. The pre-filled particles still appear.
		this.avgSpawnTime = 1 / spawnRate;
		this.particles = new List<LeafParticle> ();
		nextParticle ();
		this.scale = 35;
		// Deeper layers draw smaller. For example, layer 2 gives 35 / 1.5 ≈ 23.3.
		if (layer > 0) {
			this.scale /= 1 + layer*0.25f;
		}

		// 2 + 2*layer leaves are pre-placed so the menu is not empty at the start. They are capped
		// at 25, the same cap spawnParticle uses.
		for (int i = 0; i < 2+layer*2; i++) {
			if(this.particles.Count < 25){
				// The x value is offset by -scale, so a leaf can start partly off the left edge.
				this.particles.Add(new LeafParticle(new Vector2(UnityEngine.Random.Range(0,800)-scale,100+UnityEngine.Random.Range(0,250)),scale,layer,textureName));
			}
		}
	}

	/// <summary>
	/// Spawns the particle.
	/// </summary>
	/// <param name="windSpeed">Wind speed.</param>
	protected override void spawnParticle(Vector2 windSpeed){
		if (this.particles.Count < 25) {
			// New leaves enter just past the left edge, which fits wind that always has a positive
			// x.
			this.particles.Add (new LeafParticle (new Vector2 (-scale, 100 + UnityEngine.Random.Range (0, 250)), scale, layer,textureName));
		}
	}
}

/// <summary>
/// Snow emitter. It emitts snow particles with snow texture.
/// </summary>
public class SnowEmitter : GenericEmitter{

	/// <summary>
	/// Initializes a new instance of the <see cref="SnowEmitter"/> class.
	/// </summary>
	/// <param name="_layer">_layer.</param>
	/// <param name="_spawnRate">_spawnrate.</param>
	/// <param name="_spawnBias">_spawn bias.</param>
	/// <param name="_textureName">_texture name.</param>
	public SnowEmitter(int _layer,float _spawnRate,float _spawnBias,string _textureName):base(){
		this.layer = _layer;
		this.spawnRate = _spawnRate;
		this.spawnBias = _spawnBias;
		this.textureName = _textureName;
		this.avgSpawnTime = 1 / spawnRate;
		this.particles = new List<LeafParticle> ();
		nextParticle ();
		this.scale = 5;
		if (layer > 0) {
			this.scale /= 1 + layer*0.25f;
		}
		
		// 100 + 25*layer flakes are pre-placed across the 800x450 area and capped at 200. For
		// example, layer 2 gives 150 flakes.
		for (int i = 0; i < 100+layer*25; i++) {
			if(this.particles.Count < 200){
				// Spawn inside the map, makes a nicer effect if teh wind blows to the left and to the top fo the screen.
				this.particles.Add(new LeafParticle(new Vector2(UnityEngine.Random.Range(0,800),UnityEngine.Random.Range(0,450)),scale,layer,textureName));
			}
		}

		// Gravity is set after the pre-fill loop, and it only affects later updates.
		gravity = -9.8f;
	}	
	
	/// <summary>
	/// Spawns the particle.
	/// </summary>
	/// <param name="windSpeed">Wind speed.</param>
	protected override void spawnParticle(Vector2 windSpeed){
		
		if (this.particles.Count < 200) {
			int w1 = 3;
			// w1 picks the quadrant of the wind's direction. If either component is exactly 0, the
			// code falls through to case 3.
			if(windSpeed.x > 0 && windSpeed.y > 0){
				 w1 = 0;
			}else if(windSpeed.x > 0 && windSpeed.y < 0){
				w1 = 1;
			}else if(windSpeed.x < 0 && windSpeed.y > 0){
				w1= 2;
			}
			// If wind y is 0, this is infinite or NaN. Snow wind y is clamped to -10 or lower, so
			// that does not happen here.
			float w = Mathf.Abs(windSpeed.x) / Mathf.Abs(windSpeed.y);
			float rand = 0.5f;
			// The two branches come out to the same formula, rand = 0.5 - (1 - w) * 0.5. The ratio
			// w = |x| / |y| shifts the odds between edges: stronger horizontal wind gives a lower
			// rand, while w = 1 gives rand = 0.5.
			if(w > 1){
				rand+=(1-w)*0.5f;
			}else{
				rand-=(1-w)*0.5f;
			}
			// Each case picks between a horizontal edge and a vertical edge. The particle is
			// placed half a scale beyond the edge on the 800x450 area.
			switch(w1){
			case 0:
				int w12 = UnityEngine.Random.value < rand ? 1:0 ;
				if(w12 == 0){
					this.particles.Add (new LeafParticle (new Vector2 (UnityEngine.Random.Range (0, 800), -scale*0.5f), scale, layer,textureName));
				}else{
					this.particles.Add (new LeafParticle (new Vector2 (-scale*0.5f, UnityEngine.Random.Range (0, 450)), scale, layer,textureName));
				}
				break;
			case 1:
				int w13 = UnityEngine.Random.value < rand ? 1:0 ;
				if(w13 == 0){
					this.particles.Add (new LeafParticle (new Vector2 (UnityEngine.Random.Range (0, 800), 450+scale*0.5f), scale, layer,textureName));
				}else{
					this.particles.Add (new LeafParticle (new Vector2 (-scale*0.5f, UnityEngine.Random.Range (0, 450)), scale, layer,textureName));
				}
				break;
			case 2:
				int w14 = UnityEngine.Random.value < rand ? 1:0 ;
				if(w14 == 0){
					this.particles.Add (new LeafParticle (new Vector2 (UnityEngine.Random.Range (0, 800), -scale*0.5f), scale, layer,textureName));
				}else{
					this.particles.Add (new LeafParticle (new Vector2 (800+scale*0.5f, UnityEngine.Random.Range (0, 450)), scale, layer,textureName));
				}
				break;
			case 3:
				int w15 = UnityEngine.Random.value < rand ? 1:0 ;
				if(w15 == 0){
					this.particles.Add (new LeafParticle (new Vector2 (UnityEngine.Random.Range (0, 800), 450+scale*0.5f), scale, layer,textureName));
				}else{
					this.particles.Add (new LeafParticle (new Vector2 (800+scale*0.5f, UnityEngine.Random.Range (0, 450)), scale, layer,textureName));
				}
				break;
			default:
				break;
			}
		}
	}
}
