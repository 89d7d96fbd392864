/*
 * A trigger volume that plays its clip whenever any collider enters it, and caches the current
 * Game on Start.
 */
using UnityEngine;
using AlvaRa;

public class ScoreDetector : MonoBehaviour
{
    [SerializeField] private int _scoreValue;
    [SerializeField] private ShotType _shotType;
    [SerializeField] private AudioClip _audioClip;

    private Game _game;

    private void Start()
    {
        // Game sets its instance in Awake, so detectors loaded with it find it here.
        _game = Game.instance;
    }

    private void OnDestroy()
    {
        _game = null;
        _audioClip = null;
    }

    private void OnTriggerEnter( Collider col )
    {
        // The sound plays for every entering collider, whether or not a Game was found.
        AudioManager.instance.PlaySingle( _audioClip );
        if( _game != null )
        {
        }
    }
}
