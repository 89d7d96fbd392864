/*
 * Keeps a fixed pool of particle effects, five instances per type, loaded from resources by type
 * name and parented under the manager while idle. A play request takes the first free instance of
 * the requested type, moves it to the given position and parent, and plays it. A coroutine then
 * waits until all of that instance's particle systems stop before returning it to the pool. When
 * every instance of a type is busy, the request is dropped. The lazily created instance is not
 * marked DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections;

public class ParticleEffectsManager : MonoBehaviour {
  private static ParticleEffectsManager _instance;
  public static ParticleEffectsManager instance {
    get {
      if (_instance == null) {
        _instance = new GameObject("ParticleEffectsManager").AddComponent<ParticleEffectsManager>();
      }
      return _instance;
    }
  }

  public enum PARTICLE_TYPE {
    NONE = -1,
    Basket_Regular_FX = 0,
    Basket_OnFire_FX,
    Basket_Upgrade_FX,
    MAX
  }

  private Transform myTransform = null;
  
	// Use this for initialization
	public void Awake () {
    myTransform = transform;
    
    // The pool is laid out by type: instance j of type i sits at i * particleCount + j. Example:
    // with 5 per type, the third Basket_OnFire_FX instance (i 1, j 2) is at index 7.
    int typeCount = (int)PARTICLE_TYPE.MAX;
    _particleList = new ParticleIndexer[(particleCount * typeCount)];
    for (int i = 0; i < typeCount; i++) {
      // The resource path comes from the enum member name, so enum names must match the prefab
      // file names.
      Object prefab = Resources.Load("VFX/Particles/" + ((PARTICLE_TYPE)i).ToString());
      for (int j = 0; j < particleCount; j++) {
        GameObject go = Instantiate(prefab) as GameObject;
        // If instantiation gives no GameObject, those slots stay null. GetNextParticleOfType skips
        // null slots, so that type never plays.
        if (go != null) {
          Transform baseTransform = go.transform;
          baseTransform.parent = myTransform;

          int index = (i * particleCount + j);
          
          _particleList[index] = new ParticleIndexer();
          _particleList[index].type = (PARTICLE_TYPE)i;
          _particleList[index].index = index;
          _particleList[index].particleSystems = baseTransform.GetComponentsInChildren<ParticleSystem>();
          _particleList[index].baseTransform = baseTransform;
          _particleList[index].isAvailable = true;
          _particleList[index].Init();
        }
      }
    }
	}

  /// <summary>
  /// Stops and clears every pooled effect without changing availability flags or parents.
  /// </summary>
  public void Reset() {
    for (int i = 0; i < (int)PARTICLE_TYPE.MAX; i++) {
      for (int j = 0; j < particleCount; j++) {
        int index = (i * particleCount + j);
        _particleList[index].Stop();
      }
    }
  }
  
  // Destroys particle game objects.
  public void OnDestroy() {
    // Stops and destroys each pooled instance and clears the singleton, so the next access builds
    // a fresh pool.
    if (_particleList != null) {
      for (int i = 0, count = _particleList.Length; i < count; i++) {
        if (_particleList[i] != null) {
          _particleList[i].Stop();
          if (_particleList[i].baseTransform != null) {
            Destroy(_particleList[i].baseTransform.gameObject);
          }
        }
        _particleList[i] = null;
      }
    }
    _particleList = null;
    
    _instance = null;
    Destroy(gameObject);
  }
  
  // Index helper class.
  public class ParticleIndexer {
    public PARTICLE_TYPE type;
    public int index;
    public ParticleSystem[] particleSystems;
    public Transform baseTransform;
    /// <summary>
    /// False from when GetNextParticleOfType hands the instance out until PlayParticleHelper sees
    /// it finish.
    /// </summary>
    public bool isAvailable;

    /// <summary>
    /// Animation components on each particle system's object, index-aligned with particleSystems.
    /// Null entries are skipped.
    /// </summary>
    private Animation[] _particleAnimation;

    /// <summary>
    /// Reads only the first system but writes to all of them, so the getter needs at least one
    /// system.
    /// </summary>
    public bool enableEmission {
      get { return particleSystems[0].emission.enabled; }
      set { 
        for (int i = 0, count = particleSystems.Length; i < count; i++) {
          particleSystems[i].enableEmission = value; 
        }
      }
    }

    /// <summary>
    /// True while any child system is still playing. This decides when an instance goes back to the
    /// pool.
    /// </summary>
    public bool isPlaying {
      get { 
        for (int i = 0, count = particleSystems.Length; i < count; i++) {
          if (particleSystems[i].isPlaying) {
            return true;
          }
        }

        return false;
      }
    }

    public void Init() {
      _particleAnimation = new Animation[particleSystems.Length];
      for (int i = 0, count = particleSystems.Length; i < count; i++) {
        _particleAnimation[i] = particleSystems[i].GetComponent<Animation>();
      }

      // Each instance is started once at ten times normal speed right after creation.
      Play(10.0f);
    }

    /// <summary>
    /// Sets the speed on every system before playing, so a later Play with the default brings speed
    /// back to 1 after Init's fast run.
    /// </summary>
    public void Play(float playbackSpeed = 1.0f) {
      for (int i = 0, count = particleSystems.Length; i < count; i++) {
        if (particleSystems[i] != null) {
          particleSystems[i].playbackSpeed = playbackSpeed;
          particleSystems[i].Play();
          
          if (_particleAnimation[i] != null) {
            _particleAnimation[i].Rewind();
            _particleAnimation[i].Play();
          }
        }
      }
    }
    public void Stop() {
      for (int i = 0, count = particleSystems.Length; i < count; i++) {
        if (particleSystems[i] != null) {
          // Clear removes the live particles before Stop, so the effect disappears at once.
          particleSystems[i].Clear();
          particleSystems[i].Stop();
          
          if (_particleAnimation[i] != null) {
            _particleAnimation[i].Rewind();
            _particleAnimation[i].Stop();
          }
        }
      }
    }
  }
  
  // ===========================================================================================
  // Array of particles
  // ===========================================================================================
  private ParticleIndexer[] _particleList;
  /// <summary>
  /// Instances per effect type. Reset and the pool indexing recompute slots from it, so it must not
  /// change after Awake.
  /// </summary>
  private int particleCount = 5;
  
  /// <summary>
  /// Without a parent, the effect plays under the manager itself.
  /// </summary>
  public void PlayParticleType(Vector3 pos, PARTICLE_TYPE type) {
    PlayParticleType(pos, type, myTransform);
  }

  public void PlayParticleType(Vector3 pos, PARTICLE_TYPE type, Transform parent) {
    PlayParticleType(pos, type, parent, false);
  }

  /// <summary>
  /// Does nothing when every instance of the type is in use.
  /// </summary>
  public void PlayParticleType(Vector3 pos, PARTICLE_TYPE type, Transform parent, bool orientToParent, bool scaleToParent = false) {
    ParticleIndexer particle = GetNextParticleOfType(type);
    if (particle != null) {
      PlayParticle(pos, particle, parent, orientToParent, scaleToParent);
    }
  }
  
  private void PlayParticle(Vector3 pos, ParticleIndexer particleIndexer, Transform parent, bool orientToParent) {
    PlayParticle(pos, particleIndexer, 1, parent, orientToParent, false);
  }
 
  private void PlayParticle(Vector3 pos, ParticleIndexer particleIndexer, Transform parent, bool orientToParent, bool scaleToParent) {
    PlayParticle(pos, particleIndexer, 1, parent, orientToParent, scaleToParent);
  }
  
  private void PlayParticle(Vector3 pos, ParticleIndexer particleIndexer, int emitCount, Transform parent, bool orientToParent, bool scaleToParent) {
    // Playback runs as a coroutine on the manager, so it halts if the manager's object is
    // deactivated or destroyed.
    StartCoroutine(PlayParticleHelper(pos, particleIndexer, emitCount, parent, orientToParent, scaleToParent));
  }
  
  private IEnumerator PlayParticleHelper(Vector3 pos, ParticleIndexer particleIndexer, int emitCount, Transform parent, bool orientToParent, bool scaleToParent) {
    Transform baseTransform = particleIndexer.baseTransform;
    baseTransform.parent = parent;
    // Position is set in world space after reparenting. orientToParent then overrides it by
    // snapping to the parent's origin and rotation.
    baseTransform.position = pos;
    
    if (orientToParent) {
      baseTransform.localPosition = Vector3.zero;
      baseTransform.localRotation = Quaternion.identity;
    }
    
    if (scaleToParent) {
      // Resets local scale so the effect takes on the parent's scale.
      baseTransform.localScale = Vector3.one;
    }
    
    particleIndexer.enableEmission = true;
    particleIndexer.Play();

    // Checks once per frame until no child system is playing.
    while (particleIndexer.isPlaying) {
      yield return 0;
    }
    
    // Turns emission off and returns the instance under the manager for reuse. Because parent is
    // assigned directly, the instance keeps its last world position.
    particleIndexer.enableEmission = false;
    particleIndexer.isAvailable = true;
    baseTransform.parent = myTransform;
  }
  
  /// <summary>
  /// First-fit linear search. Marking the instance unavailable here reserves it before the playback
  /// coroutine starts.
  /// </summary>
  private ParticleIndexer GetNextParticleOfType(PARTICLE_TYPE type) {
    for (int i = 0, count = _particleList.Length; i < count; i++) {
      if (_particleList[i] != null && _particleList[i].type == type && _particleList[i].isAvailable) {
        _particleList[i].isAvailable = false;
        return _particleList[i];
      }
    }
    return null;
  }
}
